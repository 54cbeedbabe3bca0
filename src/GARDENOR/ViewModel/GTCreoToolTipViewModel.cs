/*
 * Exposes a fixed set of tooltip objects for administration parameters as view-model properties,
 * on top of the GTAbstractToolTipViewModel base. Every public property is a plain pass-through:
 * its getter returns one private GTAdminParameterToolTip field, and its setter overwrites that
 * same field. The setters do no validation, comparison or other work. The class holds no other
 * state and runs no logic, so callers may fill the properties in any order and read back exactly
 * what they stored. Change notification is not written into the setters and is left to the
 * PostSharp NotifyPropertyChanged aspect on the class.
 */
using Microsoft.Win32;
using System.Xml.XPath;
using System.Windows;


using PostSharp.Reflection;
using Quartz.Util;
using System.Collections.Concurrent;
using System.Media;
using GARDENOR.Shared.ViewModel;

using PostSharp.Patterns.Model;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]

    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        /// <summary>
        /// Backing stores for the properties below. Each field numbered 01 to 25 belongs to exactly
        /// one property and holds its default value until that property's setter runs.
        /// </summary>
        private GTAdminParameterToolTip parameterToolTip01;
        private GTAdminParameterToolTip parameterToolTip02;
        private GTAdminParameterToolTip parameterToolTip03;
        private GTAdminParameterToolTip parameterToolTip04;
        private GTAdminParameterToolTip parameterToolTip05;
        private GTAdminParameterToolTip parameterToolTip06;
        private GTAdminParameterToolTip parameterToolTip07;
        private GTAdminParameterToolTip parameterToolTip08;
        private GTAdminParameterToolTip parameterToolTip09;
        private GTAdminParameterToolTip parameterToolTip10;
        private GTAdminParameterToolTip parameterToolTip11;
        private GTAdminParameterToolTip parameterToolTip12;
        private GTAdminParameterToolTip parameterToolTip13;
        private GTAdminParameterToolTip parameterToolTip14;
        private GTAdminParameterToolTip parameterToolTip15;
        private GTAdminParameterToolTip parameterToolTip16;
        private GTAdminParameterToolTip parameterToolTip17;
        private GTAdminParameterToolTip parameterToolTip18;
        private GTAdminParameterToolTip parameterToolTip19;
        private GTAdminParameterToolTip parameterToolTip20;
        private GTAdminParameterToolTip parameterToolTip21;
        private GTAdminParameterToolTip parameterToolTip22;
        private GTAdminParameterToolTip parameterToolTip23;
        private GTAdminParameterToolTip parameterToolTip24;
        private GTAdminParameterToolTip parameterToolTip25;
        private GTAdminParameterToolTip parameterToolTip26;
        private GTAdminParameterToolTip parameterToolTip012;
        private GTAdminParameterToolTip parameterToolTip022;
        private GTAdminParameterToolTip parameterToolTip032;
        private GTAdminParameterToolTip parameterToolTip042;
        private GTAdminParameterToolTip parameterToolTip052;
        private GTAdminParameterToolTip parameterToolTip062;
        private GTAdminParameterToolTip parameterToolTip072;
        private GTAdminParameterToolTip parameterToolTip082;
        private GTAdminParameterToolTip parameterToolTip092;
        private GTAdminParameterToolTip parameterToolTip102;
        private GTAdminParameterToolTip parameterToolTip112;
        private GTAdminParameterToolTip parameterToolTip122;
        private GTAdminParameterToolTip parameterToolTip132;
        private GTAdminParameterToolTip parameterToolTip142;
        private GTAdminParameterToolTip parameterToolTip152;
        /// <summary>
        /// The properties follow the alphabetical order of their names, and each field number
        /// equals the property's position in that order. For example, the first, CalcLicExtensions,
        /// uses parameterToolTip01. If two properties were pointed at one field, setting either
        /// would silently change what the other returns.
        /// </summary>
        public GTAdminParameterToolTip CalcLicExtensions
        {
            get
            {
                // Returns whatever was last assigned, with no lazy creation or fallback value.
                return parameterToolTip01;
            }

            set
            {
                // Replaces the field outright, with no equality or validity check, so assigning
                // the same value again still goes through.
                parameterToolTip01 = value;
            }
        }

        /// <summary>
        /// Second in the alphabetical sequence, so it is backed by parameterToolTip02.
        /// </summary>
        public GTAdminParameterToolTip ConfigFileLocation
        {
            get
            {
                return parameterToolTip02;
            }

            set
            {
                parameterToolTip02 = value;
            }
        }

        public GTAdminParameterToolTip ConfigInHome
        {
            get
            {
                return parameterToolTip03;
            }

            set
            {
                parameterToolTip03 = value;
            }
        }

        /// <summary>
        /// Fourth in the sequence, so it is backed by parameterToolTip04. The four CopyConfig
        /// properties sit together and map to fields 04 through 07 in name order.
        /// </summary>
        public GTAdminParameterToolTip CopyConfigPro
        {
            get
            {
                return parameterToolTip04;
            }

            set
            {
                parameterToolTip04 = value;
            }
        }

        public GTAdminParameterToolTip CopyConfigSup
        {
            get
            {
                return parameterToolTip05;
            }

            set
            {
                parameterToolTip05 = value;
            }
        }

        public GTAdminParameterToolTip CopyConfigUi
        {
            get
            {
                return parameterToolTip06;
            }

            set
            {
                parameterToolTip06 = value;
            }
        }

        public GTAdminParameterToolTip CopyConfigVal
        {
            get
            {
                return parameterToolTip07;
            }

            set
            {
                parameterToolTip07 = value;
            }
        }

        /// <summary>
        /// Eighth in the sequence: CreoAgentHome sorts after the CopyConfig group, so it uses
        /// parameterToolTip08.
        /// </summary>
        public GTAdminParameterToolTip CreoAgentHome
        {
            get
            {
                return parameterToolTip08;
            }

            set
            {
                parameterToolTip08 = value;
            }
        }

        /// <summary>
        /// Ninth in the sequence, so it is backed by parameterToolTip09. MaxBorrowDuration, the
        /// other borrow-duration entry, uses field 22 because of its place in the alphabet.
        /// </summary>
        public GTAdminParameterToolTip DefaultBorrowDuration
        {
            get
            {
                return parameterToolTip09;
            }

            set
            {
                parameterToolTip09 = value;
            }
        }

        /// <summary>
        /// Tenth in the sequence, so it is backed by parameterToolTip10. The DelConfig group that
        /// starts here runs through DelConfigVal on field 17.
        /// </summary>
        public GTAdminParameterToolTip DelConfigProInHome
        {
            get
            {
                return parameterToolTip10;
            }

            set
            {
                parameterToolTip10 = value;
            }
        }

        public GTAdminParameterToolTip DelConfigProInStart
        {
            get
            {
                return parameterToolTip11;
            }

            set
            {
                parameterToolTip11 = value;
            }
        }

        public GTAdminParameterToolTip DelConfigProInText
        {
            get
            {
                return parameterToolTip12;
            }

            set
            {
                parameterToolTip12 = value;
            }
        }

        public GTAdminParameterToolTip DelConfigSupInText
        {
            get
            {
                return parameterToolTip13;
            }

            set
            {
                parameterToolTip13 = value;
            }
        }

        /// <summary>
        /// Fourteenth in the sequence, so it is backed by parameterToolTip14. The Ui variants sort
        /// after the Pro and Sup ones, which is why they use fields 14 to 16.
        /// </summary>
        public GTAdminParameterToolTip DelConfigUiInHome
        {
            get
            {
                return parameterToolTip14;
            }

            set
            {
                parameterToolTip14 = value;
            }
        }

        public GTAdminParameterToolTip DelConfigUiInStart
        {
            get
            {
                return parameterToolTip15;
            }

            set
            {
                parameterToolTip15 = value;
            }
        }

        public GTAdminParameterToolTip DelConfigUiInText
        {
            get
            {
                return parameterToolTip16;
            }

            set
            {
                parameterToolTip16 = value;
            }
        }

        /// <summary>
        /// Seventeenth in the sequence, so it is backed by parameterToolTip17. This is the last of
        /// the DelConfig group.
        /// </summary>
        public GTAdminParameterToolTip DelConfigVal
        {
            get
            {
                return parameterToolTip17;
            }

            set
            {
                parameterToolTip17 = value;
            }
        }

        /// <summary>
        /// Eighteenth in the sequence, so it is backed by parameterToolTip18. Like every other
        /// setter here, storing a value starts no action; it only keeps the tooltip for later
        /// reads.
        /// </summary>
        public GTAdminParameterToolTip EnableStopBatches
        {
            get
            {
                return parameterToolTip18;
            }

            set
            {
                parameterToolTip18 = value;
            }
        }

        public GTAdminParameterToolTip GetLicExtensions
        {
            get
            {
                return parameterToolTip19;
            }

            set
            {
                parameterToolTip19 = value;
            }
        }

        public GTAdminParameterToolTip GetUsedBy
        {
            get
            {
                return parameterToolTip20;
            }

            set
            {
                parameterToolTip20 = value;
            }
        }

        /// <summary>
        /// Twenty-first in the sequence, so it is backed by parameterToolTip21.
        /// </summary>
        public GTAdminParameterToolTip Lang
        {
            get
            {
                return parameterToolTip21;
            }

            set
            {
                parameterToolTip21 = value;
            }
        }

        public GTAdminParameterToolTip MaxBorrowDuration
        {
            get
            {
                return parameterToolTip22;
            }

            set
            {
                parameterToolTip22 = value;
            }
        }

        /// <summary>
        /// Twenty-third in the sequence, so it is backed by parameterToolTip23. PlotConfigDir sorts
        /// before PlotFileDir, so the two use fields 23 and 24 in that order.
        /// </summary>
        public GTAdminParameterToolTip PlotConfigDir
        {
            get
            {
                return parameterToolTip23;
            }

            set
            {
                parameterToolTip23 = value;
            }
        }

        public GTAdminParameterToolTip PlotFileDir
        {
            get
            {
                return parameterToolTip24;
            }

            set
            {
                parameterToolTip24 = value;
            }
        }

        /// <summary>
        /// Last in the sequence, so it is backed by parameterToolTip25. This is the highest field
        /// number that any property here reads or writes.
        /// </summary>
        public GTAdminParameterToolTip ProeDir
        {
            get
            {
                return parameterToolTip25;
            }

            set
            {
                // As with the other setters, the new value simply replaces the old one. Readers
                // see the change only the next time they call the getter.
                parameterToolTip25 = value;
            }
        }

    }
}
