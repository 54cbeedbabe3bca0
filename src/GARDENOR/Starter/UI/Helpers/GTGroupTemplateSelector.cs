/*
 * Chooses CustomGroup for grouping items whose GroupType is Custom, and StandardGroup for every
 * other grouping type and for any item that is not a grouping DTO.
 */
using System.Windows;
using System.Windows.Controls;
using Shared.DB.Model;
using Shared.Enums;

namespace GARDENOR.Starter.UI.Helpers
{
    public class GTGroupTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CustomGroup { get; set; }
        public DataTemplate StandardGroup { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate tmpl = StandardGroup;
            if (!(item is JalleMexGroupingDto groupingDto))
            {
                return tmpl;
            }

            switch (groupingDto.GroupType)
            {
                default:
                    tmpl = StandardGroup;
                    break;
                case JalleMexGrouping.Custom:
                    tmpl = CustomGroup;
                    break;
            }

            return tmpl;
        }
    }
}
