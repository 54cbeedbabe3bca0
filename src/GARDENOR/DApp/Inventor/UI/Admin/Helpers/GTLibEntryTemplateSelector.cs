/*
 * Picks the WPF data template for each library entry from its LibType. Any item that is not an
 * IGTInvLibDto falls back to ProteinLibTemplate, so the three template properties must be set
 * before the selector is used.
 */
using App_Inventor.DApp.Inventor.Enums;
using Database.Model.Templates.System.Dto;
using System.Windows;
using System.Windows.Controls;

namespace GARDENOR.DApp.Inventor.UI.Admin.Helpers
{
    public class GTLibEntryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ContentCenterLibTemplate { get; set; }
        public DataTemplate ProjectPathLibTemplate { get; set; }
        public DataTemplate ProteinLibTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if(item is IGTInvLibDto itemAsDto)
                return ChooseTemplate(itemAsDto);

            return ProteinLibTemplate;
        }

        private DataTemplate ChooseTemplate(IGTInvLibDto item)
        {
            // Appearance and Physical share ProteinLibTemplate, ContentCenter has its own, and
            // every other LibType value, including values added later, gets
            // ProjectPathLibTemplate.
            switch (item.LibType)
            {
                case GTInvLibType.Appearance:
                    return ProteinLibTemplate;
                case GTInvLibType.Physical:
                    return ProteinLibTemplate;
                case GTInvLibType.ContentCenter:
                   return ContentCenterLibTemplate;
                default:
                    return ProjectPathLibTemplate;
            }
        }
    }
}
