/*
 * Holds one access group for a selectable list: its name, environment id, access type and whether
 * the user has ticked it.
 */
using PostSharp.Patterns.Model;
using Shared.DB.Enums;
using Shared.ViewModel;
using System;

namespace GARDENOR.DApp.Inventor.UI.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTActiveGroupItem : GTBindableBaseNoValidation
    {
        public GTActiveGroupItem(string name, long sysEnvId, GTAccessGroupType accessType)
        {
            _name = name;
            SysEnvId = sysEnvId;
            AccessType = accessType;
        }

        #region Member

        private String _name;
        #endregion

        #region Properties

        public GTAccessGroupType AccessType { get; set; }
        public bool IsSelected { get; set; }
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// The -1 initializer never survives construction, because the only constructor always
        /// assigns SysEnvId afterwards.
        /// </summary>
        public long SysEnvId { get; set; } = -1;
        #endregion
    }
}
