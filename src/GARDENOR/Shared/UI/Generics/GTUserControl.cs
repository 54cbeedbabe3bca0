using System.Windows;
using System.Windows.Controls;
using Shared.DB.Enums;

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
