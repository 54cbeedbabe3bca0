/*
 * Gives this partial view model private, pass-through access to its stored values. The Get and Set
 * methods in the first region forward to the private properties in the second region, and those
 * properties read and write their backing fields directly. Nothing here validates, converts,
 * copies or raises a change notification, so whatever is assigned, including null, is exactly what
 * later reads return. Each value therefore has a single home in its field, shared with any other
 * part of the partial class that uses that field. No call order is required: a getter called
 * before any setter returns whatever the field currently holds.
 */
using System.Collections.ObjectModel;
using Database.Model.Templates.System;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.ViewModel;
using Shared.Enums.ELROTRA;

namespace GARDENOR.Shared.DApp.CoCreate.UI
{
    public sealed partial class GTCedViewModel : GTAbstractProjectViewModel<GTCedToolTipViewModel>, IGTCedSystemEnvs, IGTHasStandardSystemEnvs, IGTSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier
    {
        #region Accessor Methods

        /// <summary>
        /// The Notes accessors go through the Notes property rather than the notes field, so any
        /// later change to that property's get or set also affects these methods.
        /// </summary>
        private string GetNotes()
        {
            return this.Notes;
        }

        private void SetNotes(string value)
        {
            this.Notes = value;
        }

        /// <summary>
        /// Like the other methods in this region, this stores no copy and does no check, and an
        /// empty string is kept as given.
        /// </summary>
        private string GetRemarks()
        {
            return this.Remarks;
        }

        private void SetRemarks(string value)
        {
            this.Remarks = value;
        }

        private string GetReference()
        {
            return this.Reference;
        }

        private void SetReference(string value)
        {
            this.Reference = value;
        }

        /// <summary>
        /// This returns the stored collection itself, so a caller that adds or removes entries
        /// changes the view model's own tag list.
        /// </summary>
        private ObservableCollection<string> GetTags()
        {
            return this.Tags;
        }

        /// <summary>
        /// This swaps the reference, so code still holding the previous collection keeps it and
        /// stops seeing the view model's tags; null is stored unchecked.
        /// </summary>
        private void SetTags(ObservableCollection<string> value)
        {
            this.Tags = value;
        }

        private string GetLabel()
        {
            return this.Label;
        }

        private void SetLabel(string value)
        {
            this.Label = value;
        }

        /// <summary>
        /// Only an interface reference is kept, so the object behind StandardEnvs stays shared with
        /// whoever supplied it.
        /// </summary>
        private IGTStandardSystemEnvs GetStandardEnvs()
        {
            return this.StandardEnvs;
        }

        private void SetStandardEnvs(IGTStandardSystemEnvs value)
        {
            this.StandardEnvs = value;
        }

        /// <summary>
        /// Each auxiliary pair maps to one numbered property, One to TextOne through Eight to
        /// TextEight, so the getter and setter of a pair must name the same number or they would
        /// read one slot and write another.
        /// </summary>
        private string GetAuxiliaryTextOne()
        {
            return this.TextOne;
        }

        private void SetAuxiliaryTextOne(string value)
        {
            this.TextOne = value;
        }

        private string GetAuxiliaryTextTwo()
        {
            return this.TextTwo;
        }

        private void SetAuxiliaryTextTwo(string value)
        {
            this.TextTwo = value;
        }

        private string GetAuxiliaryTextThree()
        {
            return this.TextThree;
        }

        private void SetAuxiliaryTextThree(string value)
        {
            this.TextThree = value;
        }

        private string GetAuxiliaryTextFour()
        {
            return this.TextFour;
        }

        private void SetAuxiliaryTextFour(string value)
        {
            this.TextFour = value;
        }

        private string GetAuxiliaryTextFive()
        {
            return this.TextFive;
        }

        private void SetAuxiliaryTextFive(string value)
        {
            this.TextFive = value;
        }

        private string GetAuxiliaryTextSix()
        {
            return this.TextSix;
        }

        private void SetAuxiliaryTextSix(string value)
        {
            this.TextSix = value;
        }

        private string GetAuxiliaryTextSeven()
        {
            return this.TextSeven;
        }

        private void SetAuxiliaryTextSeven(string value)
        {
            this.TextSeven = value;
        }

        /// <summary>
        /// As with the other seven pairs, there is no bounds or length check on the text.
        /// </summary>
        private string GetAuxiliaryTextEight()
        {
            return this.TextEight;
        }

        private void SetAuxiliaryTextEight(string value)
        {
            this.TextEight = value;
        }

        #endregion

        #region Standard Variable Accessors

        /// <summary>
        /// Each numbered yes-no property only stores and returns its GTYesNo value, and nothing
        /// here links one flag to another or to the other values.
        /// </summary>
        private GTYesNo FirstYesNo
        {
            get
            {
                return this.firstYesNo;
            }

            set
            {
                this.firstYesNo = value;
            }
        }

        /// <summary>
        /// Null stands for no number and is kept as null, and zero or negative values pass through
        /// without a range check.
        /// </summary>
        private int? OptionalNumber
        {
            get
            {
                return this.optionalNumber;
            }

            set
            {
                this.optionalNumber = value;
            }
        }

        private GTYesNo SecondYesNo
        {
            get
            {
                return this.secondYesNo;
            }

            set
            {
                this.secondYesNo = value;
            }
        }

        /// <summary>
        /// Title2 reads and writes the field named title, so code using either name sees the same
        /// value.
        /// </summary>
        private string Title2
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }

        /// <summary>
        /// The deleted-items collection is handed out and accepted by reference, so items added
        /// through a held reference show up here without a setter call.
        /// </summary>
        private ObservableCollection<GTCedDelItem> DeletedItems
        {
            get
            {
                return this.deletedItems;
            }

            set
            {
                this.deletedItems = value;
            }
        }

        private GTYesNo ThirdYesNo
        {
            get
            {
                return this.thirdYesNo;
            }

            set
            {
                this.thirdYesNo = value;
            }
        }

        private GTYesNo FourthYesNo
        {
            get
            {
                return this.fourthYesNo;
            }

            set
            {
                this.fourthYesNo = value;
            }
        }

        private GTYesNo FifthYesNo
        {
            get
            {
                return this.fifthYesNo;
            }

            set
            {
                this.fifthYesNo = value;
            }
        }

        private GTYesNo SixthYesNo
        {
            get
            {
                return this.sixthYesNo;
            }

            set
            {
                this.sixthYesNo = value;
            }
        }

        private GTYesNo SeventhYesNo
        {
            get
            {
                return this.seventhYesNo;
            }

            set
            {
                this.seventhYesNo = value;
            }
        }

        /// <summary>
        /// ParentEnvs holds another object of the IGTCedSystemEnvs interface that this class itself
        /// implements, and nothing here stops it from pointing back at this instance.
        /// </summary>
        private IGTCedSystemEnvs ParentEnvs
        {
            get
            {
                return this.parentEnvs;
            }

            set
            {
                this.parentEnvs = value;
            }
        }

        private GTYesNo EighthYesNo
        {
            get
            {
                return this.eighthYesNo;
            }

            set
            {
                this.eighthYesNo = value;
            }
        }

        /// <summary>
        /// The identifier is a plain long with no check, so zero, negative or duplicate values
        /// across instances are all accepted.
        /// </summary>
        private long Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                this.identifier = value;
            }
        }

        private string Code
        {
            get
            {
                return this.code;
            }

            set
            {
                this.code = value;
            }
        }

        private string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        private string Notes
        {
            get
            {
                return this.notes;
            }

            set
            {
                this.notes = value;
            }
        }

        private string Remarks
        {
            get
            {
                return this.remarks;
            }

            set
            {
                this.remarks = value;
            }
        }

        /// <summary>
        /// Sequence is nullable like OptionalNumber, and no ordering or uniqueness is enforced when
        /// it is set.
        /// </summary>
        private int? Sequence
        {
            get
            {
                return this.sequence;
            }

            set
            {
                this.sequence = value;
            }
        }

        private string Reference
        {
            get
            {
                return this.reference;
            }

            set
            {
                this.reference = value;
            }
        }

        /// <summary>
        /// The GetTags and SetTags methods above delegate here, so this setter decides what they
        /// store.
        /// </summary>
        private ObservableCollection<string> Tags
        {
            get
            {
                return this.tags;
            }

            set
            {
                this.tags = value;
            }
        }

        private GTYesNo NinthYesNo
        {
            get
            {
                return this.ninthYesNo;
            }

            set
            {
                this.ninthYesNo = value;
            }
        }

        private string Label
        {
            get
            {
                return this.label;
            }

            set
            {
                this.label = value;
            }
        }

        /// <summary>
        /// GetStandardEnvs and SetStandardEnvs forward to this property, which keeps the same
        /// reference it is given.
        /// </summary>
        private IGTStandardSystemEnvs StandardEnvs
        {
            get
            {
                return this.standardEnvs;
            }

            set
            {
                this.standardEnvs = value;
            }
        }

        /// <summary>
        /// This is the last of ten yes-no flags, each backed by its own field, so setting one never
        /// changes another.
        /// </summary>
        private GTYesNo TenthYesNo
        {
            get
            {
                return this.tenthYesNo;
            }

            set
            {
                this.tenthYesNo = value;
            }
        }

        #endregion
    }
}
