/*
 * Start-settings view that takes the SolidWorks view model as DataContext and has it fetch data
 * for this control's id and access group type on construction and whenever a GTDatabaseLoaded
 * message arrives.
 */
using System.Windows;
using System.Windows.Controls;

using GARDENOR.Shared.UI.Generics;
using GongSolutions.Wpf.DragDrop.Utilities;
using GARDENOR.ViewModel;

using Shared.DB.Enums;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI
{
    /// <summary>
    /// Interaction logic for GTSolidWorksStartControl.xaml
    /// </summary>
    public partial class GTSolidWorksStartControl : GTUserControl
    {
        public GTSolidWorksStartControl(long id, GTAccessGroupType type, string name, GTSolidWorksViewModel model) : base(id, type)
        {
            InitializeComponent();
            // This is assigned before FetchData because the fetch reaches the model only through
            // DataContext.
            this.DataContext = model;

            GTMessenger.Register<global::Shared.Messages.GTDatabaseLoaded>(this, FetchData);
            FetchData();
            NameBlock.Header = name;
        }

        private void FetchData(object recipient = null, global::Shared.Messages.GTDatabaseLoaded obj = null)
        {
            (DataContext as GTSolidWorksViewModel)?.FetchData(_id, _type);
        }
    }
}
