
/*
 * Gives GTCreoToolTipViewModel private access to twenty-six GTAdminParameterToolTip slots. Each
 * property, ParameterToolTip01 to ParameterToolTip26, reads and writes its own backing field,
 * parameterToolTip01 to parameterToolTip26, with no checks, conversion or change notification.
 * Next to the first four properties are four method pairs, GetFirstToolTip/SetFirstToolTip through
 * GetFourthToolTip/SetFourthToolTip. These pairs do not use the neighbouring properties; they
 * forward to ParameterToolTip122, ParameterToolTip132, ParameterToolTip142 and
 * ParameterToolTip152. Nothing here links one slot to another, so calls may come in any order.
 */
namespace GARDENOR.ViewModel
{
    #region "Externals Using"
    using GARDENOR.Shared.ViewModel;
    #endregion

    public partial class GTCreoToolTipViewModel : GTAbstractToolTipViewModel
    {
        #region "Property Binding"
        /// <summary>
        /// Returns and stores the field exactly as given, null included. Because the property is
        /// private, only code inside this class can reach it. The setter only assigns the field and
        /// raises no property-changed notification, so a view is not told of a new value through
        /// this path.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip01
        {
            get
            {
                return parameterToolTip01;
            }
            set
            {
                parameterToolTip01 = value;
            }
        }

        /// <summary>
        /// Reads ParameterToolTip122, not the ParameterToolTip01 property just above it. The four
        /// getter/setter pairs use the members 122, 132, 142 and 152, so the member number goes up
        /// by ten from one ordinal to the next.
        /// </summary>
        private GTAdminParameterToolTip GetFirstToolTip()
        {
            return ParameterToolTip122;
        }

        /// <summary>
        /// Counterpart of GetFirstToolTip. It writes through the same ParameterToolTip122 member
        /// that the getter reads, and passes the value on unchecked, null included.
        /// </summary>
        private void SetFirstToolTip(GTAdminParameterToolTip value)
        {
            ParameterToolTip122 = value;
        }

        /// <summary>
        /// Same pass-through shape as ParameterToolTip01, applied to parameterToolTip02.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip02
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

        /// <summary>
        /// Reads ParameterToolTip132, ten past the first pair's 122, even though the property just
        /// above is ParameterToolTip02.
        /// </summary>
        private GTAdminParameterToolTip GetSecondToolTip()
        {
            return ParameterToolTip132;
        }

        /// <summary>
        /// Writes through ParameterToolTip132, the member GetSecondToolTip reads, so the two
        /// methods stay a matched pair.
        /// </summary>
        private void SetSecondToolTip(GTAdminParameterToolTip value)
        {
            ParameterToolTip132 = value;
        }

        /// <summary>
        /// A direct field wrapper over parameterToolTip03; it is independent of the Third pair
        /// below.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip03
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
        /// Reads ParameterToolTip142, following the 122, 132, 142 step of ten.
        /// </summary>
        private GTAdminParameterToolTip GetThirdToolTip()
        {
            return ParameterToolTip142;
        }

        /// <summary>
        /// Stores into ParameterToolTip142, the member GetThirdToolTip returns.
        /// </summary>
        private void SetThirdToolTip(GTAdminParameterToolTip value)
        {
            ParameterToolTip142 = value;
        }

        /// <summary>
        /// The last property that has a method pair next to it, still a plain wrapper over
        /// parameterToolTip04.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip04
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

        /// <summary>
        /// Reads ParameterToolTip152, the fourth and last step of the sequence, which began at 122.
        /// </summary>
        private GTAdminParameterToolTip GetFourthToolTip()
        {
            return ParameterToolTip152;
        }

        /// <summary>
        /// Writes through ParameterToolTip152, matching GetFourthToolTip; no further pairs follow.
        /// </summary>
        private void SetFourthToolTip(GTAdminParameterToolTip value)
        {
            ParameterToolTip152 = value;
        }

        /// <summary>
        /// From here on, the properties have no get/set method pairs. Each one is still a direct
        /// read and write of its numbered field.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip05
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

        private GTAdminParameterToolTip ParameterToolTip06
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

        private GTAdminParameterToolTip ParameterToolTip07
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

        private GTAdminParameterToolTip ParameterToolTip08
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

        private GTAdminParameterToolTip ParameterToolTip09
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

        private GTAdminParameterToolTip ParameterToolTip10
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

        /// <summary>
        /// Each slot holds a single reference. Assigning to one property leaves every other field
        /// unchanged.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip11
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

        private GTAdminParameterToolTip ParameterToolTip12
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

        private GTAdminParameterToolTip ParameterToolTip13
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

        private GTAdminParameterToolTip ParameterToolTip14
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

        private GTAdminParameterToolTip ParameterToolTip15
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

        private GTAdminParameterToolTip ParameterToolTip16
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
        /// A plain wrapper like its neighbours: a read returns whatever was last assigned, or the
        /// field's default if nothing was.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip17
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

        private GTAdminParameterToolTip ParameterToolTip18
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

        private GTAdminParameterToolTip ParameterToolTip19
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

        private GTAdminParameterToolTip ParameterToolTip20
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

        private GTAdminParameterToolTip ParameterToolTip21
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

        private GTAdminParameterToolTip ParameterToolTip22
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

        private GTAdminParameterToolTip ParameterToolTip23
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

        private GTAdminParameterToolTip ParameterToolTip24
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

        private GTAdminParameterToolTip ParameterToolTip25
        {
            get
            {
                return parameterToolTip25;
            }
            set
            {
                parameterToolTip25 = value;
            }
        }

        /// <summary>
        /// The highest-numbered slot, 26, which closes the sequence. Like the rest, it stores
        /// whatever is assigned without validation.
        /// </summary>
        private GTAdminParameterToolTip ParameterToolTip26
        {
            get
            {
                return parameterToolTip26;
            }
            set
            {
                parameterToolTip26 = value;
            }
        }
        #endregion
    }
}
