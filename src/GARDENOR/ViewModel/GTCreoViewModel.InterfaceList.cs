namespace GARDENOR.ViewModel
{
   using System.Windows;
   using PostSharp.Patterns.Model;

   using CommunityToolkit.Mvvm.Input;
    using CommunityToolkit.Mvvm.Messaging;
   using GARDENOR.Database.PDMWorkflows.Service;
   using GARDENOR.Database.Model;
   using GARDENOR.Database.Model.Project;
   using GARDENOR.Database.Model.Templates;
   using GARDENOR.Database.Model.Templates.System;
   using GARDENOR.Database.Report;
   using GARDENOR.Database.Util;
   using GARDENOR.Shared.DB.DTO;
   using GARDENOR.Shared.Localization;
   using GARDENOR.Shared.Messaging;
   using GARDENOR.Shared.Model;
   using GARDENOR.Shared.Report;
   using GARDENOR.Shared.UI;
   using GARDENOR.Shared.UI.Command;
   using GARDENOR.Shared.UI.Messaging;
   using GARDENOR.Shared.ViewModel;
   using GARDENOR.Shared.ViewModel.Dialog;
   using GARDENOR.Shared.ViewModel.Tab;
   using GARDENOR.ViewModel.CreoTool;
    using GARDENOR.Database.Model.Settings;
    using GARDENOR.Database.Model.Templates.Settings;

   public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, GARDENOR.Database.Model.Templates.System.IGTCreoSystemEnvs, GARDENOR.Database.Model.Templates.System.IGTHasStandardSystemEnvs, GARDENOR.Database.Model.Templates.System.IGTHasDefaults<GARDENOR.Database.Model.Templates.System.IGTCreoSystemEnvs>, GARDENOR.Database.Model.Templates.System.IGTHasIdentifier, GARDENOR.Database.Model.Templates.System.IGTSystemEnvs
   {
   }
}
