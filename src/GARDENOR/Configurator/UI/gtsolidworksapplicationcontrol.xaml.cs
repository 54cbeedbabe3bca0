/*
 * Application-settings view whose DataContext is the SolidWorks view model handed in; the model
 * loads data for this control's id and access group type right away and after every
 * database-loaded message.
 */
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Shared.UI.Generics;
using GARDENOR.ViewModel;
using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTSolidWorksApplicationControl.xaml
    /// </summary>
    public partial class GTSolidWorksApplicationControl : GTUserControl
    {
        public GTSolidWorksApplicationControl(long id, GTAccessGroupType type, string name, GTSolidWorksViewModel model) : base(id, type)
        {
            InitializeComponent();
            this.DataContext = model;

            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            // The header shows the caller's name, not anything taken from the model.
            NameBlock.Header = name;
        }

        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTSolidWorksViewModel)?.FetchData(_id, _type);
        }
    }
}
