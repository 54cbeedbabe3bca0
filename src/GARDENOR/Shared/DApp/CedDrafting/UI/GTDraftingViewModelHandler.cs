/*
 * Binds the generic view-model handler to GTDraftingViewModel, and all behaviour comes from the
 * base class.
 */
using System.Diagnostics.CodeAnalysis;
using Shared.AppStatus;
using Shared.DApp.Generic;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using Shared.DB.Model;
using Shared.Enums;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.Util;

namespace GARDENOR.Shared.DApp.CedDrafting.UI {
    public class GTDraftingViewModelHandler : GTGenericViewModelHandler<GTDraftingViewModel> {
    }
}
