/*
 * Pairs the MathCad customization and information views with GTMathCadModel for the generic UI
 * creator.
 */
using GARDENOR.Shared.DApp.Creo.UI;
using AutoProjectApp.DApp;

namespace GARDENOR.Shared.DApp.MathCad.UI
{
    public class GTMathCadUiCreator : GTGenericAppUiCreator<GTMathCadCustomizationUI, GTMathCadInformation, GTMathCadModel>
    {
        public GTMathCadUiCreator(GTMathCadModel model) : base(model)
        {
        }
    }
}
