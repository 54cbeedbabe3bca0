/*
 * Ties the generic view-model handler to the MathCad model type and adds no behaviour of its own.
 */
using GARDENOR.Shared.DApp.Generic.ViewModel;
using AutoProjectApp.DApp;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;
using Shared.DApp.Generic;

namespace GARDENOR.Shared.DApp.MathCad.UI
{
    public class GTMathCadViewModelHandler : GTGenericViewModelHandler<GTMathCadModel>
    {
        public GTMathCadViewModelHandler() : base() 
        {
        }
    }
}
