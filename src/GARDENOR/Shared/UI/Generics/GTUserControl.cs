using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARDENOR.Messages;
using Shared.DB.Enums;
using Shared.Extensions;
using Shared.Messages.Impl;

namespace GARDENOR.Shared.UI.Generics
{
    /// <summary>
    /// A view of the settings of one level (the global one, a unit, a computer or user group, a
    /// project): the id of its system environment and the kind of level.
    /// </summary>
    public class GTUserControl : UserControl
    {
        protected readonly long _id;

        protected readonly GTAccessGroupType _type;

        public GTUserControl()
            : this(1)
        {
        }

        public GTUserControl(long id, GTAccessGroupType type = GTAccessGroupType.Standard)
        {
            _id = id;
            _type = type;
            // A section expander names its section (Tag), so that opening or closing it opens or
            // closes that section's values in every view; GTConfigGlobal announces the level whose
            // section expanders show, the others show their values only.
            Loaded += (_, _) =>
            {
                foreach (var section in GetSections()) section.Tag = section.Name;
            };
            GTMessenger.Register<GTSectionToShow>(this, (_, m) =>
            {
                var show = m.SectionToShowWithId == _id && m.AccessGroupType == _type;
                foreach (var section in GetSections()) section.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            });
            GTMessenger.Register<GTSectionExpanded>(this, (_, m) => SetValuesExpanded(m.Name, true));
            GTMessenger.Register<GTSectionClosed>(this, (_, m) => SetValuesExpanded(m.Name, false));
        }

        /// <summary>
        /// The section expanders of this view: those whose values expander (their name plus
        /// "_Values") the view holds.
        /// </summary>
        private IEnumerable<Expander> GetSections() =>
            Descendants(this).OfType<Expander>().Where(x => !x.Name.IsEmpty() && FindName(x.Name + "_Values") is Expander).ToList();

        private static IEnumerable<object> Descendants(object parent) => parent is DependencyObject element
            ? LogicalTreeHelper.GetChildren(element).Cast<object>().SelectMany(x => new[] { x }.Concat(Descendants(x)))
            : Enumerable.Empty<object>();

        private void SetValuesExpanded(string section, bool expanded)
        {
            if (FindName(section + "_Values") is Expander values) values.IsExpanded = expanded;
        }

        /// <summary>
        /// The kind of level of a configuration group; the global one, and any other, is Standard.
        /// </summary>
        protected static GTAccessGroupType GetAccessGroupType(GTConfigType configType)
        {
            switch (configType)
            {
                case GTConfigType.Computer:
                    return GTAccessGroupType.Computergroup;
                case GTConfigType.Unit:
                    return GTAccessGroupType.Unit;
                case GTConfigType.User:
                    return GTAccessGroupType.Usergroup;
                default:
                    return GTAccessGroupType.Standard;
            }
        }

        /// <summary>
        /// The tooltips show the values of the settings in the other levels; they are read again
        /// each time a tooltip opens.
        /// </summary>
        protected void RefreshToolTipValues(object sender, ToolTipEventArgs e)
        {
            (sender as FrameworkElement)?.GetBindingExpression(FrameworkElement.ToolTipProperty)?.UpdateTarget();
        }
    }
}
