/*
 * Fixes the generic UI creator's customization view, information view and model types for
 * schematics, passing the model to the base.
 */
using AutoProjectApp.DApp;
using GARDENOR.Shared.DApp.Creo.UI;

namespace GARDENOR.Shared.DApp.Schematics.UI
{
    public class GTSchematicsUiCreator : GTGenericAppUiCreator<GTSchematicsCustomizationUI,
        GTSchematicsInformation, GTSchematicsModel>
    {
        public GTSchematicsUiCreator(GTSchematicsModel model)
            : base(model)
        {
        }
    }
}
