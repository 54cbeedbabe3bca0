namespace GARDENOR.ViewModel
{
   using System.Windows;
   using PostSharp.Patterns.Model;

   using CommunityToolkit.Mvvm.Input;
    using CommunityToolkit.Mvvm.Messaging;
   using global::Database.Model.Templates.System;
   using GARDENOR.Shared.DB.DTO;
   using GARDENOR.Shared.UI;
   using GARDENOR.Shared.ViewModel;

   public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, GARDENOR.Database.Model.Templates.System.IGTCreoSystemEnvs, GARDENOR.Database.Model.Templates.System.IGTHasStandardSystemEnvs, GARDENOR.Database.Model.Templates.System.IGTHasDefaults<GARDENOR.Database.Model.Templates.System.IGTCreoSystemEnvs>, GARDENOR.Database.Model.Templates.System.IGTHasIdentifier, GARDENOR.Database.Model.Templates.System.IGTSystemEnvs
   {
   }
}
