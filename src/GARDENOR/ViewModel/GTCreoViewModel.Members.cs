/*
 * Wraps private fields of GTCreoViewModel in four setter methods and a run of private properties,
 * each of which does nothing but read or write one field. Nothing here validates, trims or
 * converts a value, so whatever a caller assigns, whether null, empty or out of range, is exactly
 * what the next read returns. No two members in this part touch the same field, so writing one
 * member never changes what another one reads.
 */
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.ViewModel;
using Shared.Enums.ELROTRA;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// The generically named backing members that the IGTCreoSystemEnvs properties of
    /// GTCreoViewModel.cs and GTCreoViewModel.SystemEnvs.cs forward to. Each one wraps the private
    /// field of GTCreoViewModel.cs that stands at the same position as the interface property using
    /// it (FirstOption -> autoRegFlag, EnableOptionOne -> delConfigProInAltPathFlag, TrailDir_ ->
    /// textNine, ...), and only passes the value through.
    /// </summary>
    public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs
    {
        #region String setters

        /// <summary>
        /// Setter of AltPath: stores the value in altPathBuffer.
        /// </summary>
        private void SetStoredStartkey(string value)
        {
            // Any string is kept exactly as given, null and empty included. A value with trailing
            // blanks reads back with those blanks.
            altPathBuffer = value;
        }

        /// <summary>
        /// Setter of BrowserUrls: stores the value in browserUrlsBuffer.
        /// </summary>
        private void SetSecondStringValue(string value)
        {
            // Assigning replaces the previous value entirely and nothing is appended, so calling
            // this twice keeps only the second value.
            browserUrlsBuffer = value;
        }

        /// <summary>
        /// Setter of CreoAgentHome: stores the value in agentHomeBuffer.
        /// </summary>
        private void SetThirdStringValue(string value)
        {
            // The last call wins: calling with "a" and then with null leaves agentHomeBuffer null.
            agentHomeBuffer = value;
        }

        /// <summary>
        /// Setter of Data: stores the value in dataBuffer.
        /// </summary>
        private void SetFourthStringValue(string value)
        {
            // Like the three setters above, this returns nothing and never refuses a value, so a
            // caller cannot learn from the call whether the value was accepted.
            dataBuffer = value;
        }

        #endregion String setters

        #region Backing properties of GTCreoViewModel.cs

        /// <summary>Backs AutoReg.</summary>
        private GTYesNo FirstOption
        {
            // The getter returns the field unchanged, so this property and autoRegFlag always hold
            // the same value, and writing one is the same as writing the other.
            get { return autoRegFlag; }
            // An enum field accepts any value of its underlying type. A number cast to GTYesNo
            // that names no member is stored as is and read back the same way.
            set { autoRegFlag = value; }
        }

        /// <summary>Backs AutoRen.</summary>
        private GTYesNo SecondOption
        {
            get { return autoRenFlag; }
            set { autoRenFlag = value; }
        }

        /// <summary>Backs CalLicExtensions.</summary>
        private GTYesNo ThirdOption
        {
            get { return calLicExtFlag; }
            set { calLicExtFlag = value; }
        }

        /// <summary>Backs CompressWs.</summary>
        private GTYesNo FourthOption
        {
            get { return compressWsFlag; }
            set { compressWsFlag = value; }
        }

        /// <summary>Backs ConfigFileLocation.</summary>
        private GTConfigFileLocation ConfigLocation
        {
            // This member carries GTConfigFileLocation rather than GTYesNo, but it passes values
            // through in the same way, with no check that a value is a defined member.
            get { return configFileLocationValue; }
            set { configFileLocationValue = value; }
        }

        /// <summary>Backs ConfigInHome.</summary>
        private GTYesNo FifthOption
        {
            get { return configInHomeFlag; }
            set { configInHomeFlag = value; }
        }

        /// <summary>Backs CopyConfigPro.</summary>
        private GTYesNo SixthOption
        {
            get { return copyConfigProFlag; }
            set { copyConfigProFlag = value; }
        }

        /// <summary>Backs CopyConfigSup.</summary>
        private GTYesNo SeventhOption
        {
            get { return copyConfigSupFlag; }
            set { copyConfigSupFlag = value; }
        }

        /// <summary>Backs CopyConfigUi.</summary>
        private GTYesNo EighthOption
        {
            get { return copyConfigUiFlag; }
            set { copyConfigUiFlag = value; }
        }

        /// <summary>Backs CopyConfVal.</summary>
        private GTYesNo NinthOption
        {
            get { return copyConfValFlag; }
            set { copyConfValFlag = value; }
        }

        /// <summary>Backs DefaultLicBorrowDuration; null stays null.</summary>
        private int? ConfiguredThreadCount
        {
            // int? keeps 0 and null apart. After setting 0, HasValue is true and Value is 0. After
            // setting null, HasValue is false, and reading Value would throw
            // InvalidOperationException.
            get { return configuredThreadCount; }
            // No range check is made, so negative numbers are stored as well; for example, -1
            // reads back as -1.
            set { configuredThreadCount = value; }
        }

        /// <summary>Backs DelConfigProInAltPath.</summary>
        private GTYesNo EnableOptionOne
        {
            get { return delConfigProInAltPathFlag; }
            set { delConfigProInAltPathFlag = value; }
        }

        /// <summary>Backs DelConfigProInHome.</summary>
        private GTYesNo EnableOptionTwo
        {
            get { return delConfigProInHomeFlag; }
            set { delConfigProInHomeFlag = value; }
        }

        /// <summary>Backs DelConfigProInStart.</summary>
        private GTYesNo EnableOptionThree
        {
            get { return delConfigProInStartFlag; }
            set { delConfigProInStartFlag = value; }
        }

        /// <summary>Backs DelConfigProInText.</summary>
        private GTYesNo EnableOptionFour
        {
            get { return delConfigProInTextFlag; }
            set { delConfigProInTextFlag = value; }
        }

        /// <summary>Backs DelConfigSupInAltPath.</summary>
        private GTYesNo EnableOptionFive
        {
            get { return delConfigSupInAltPathFlag; }
            set { delConfigSupInAltPathFlag = value; }
        }

        /// <summary>Backs DelConfigSupInText.</summary>
        private GTYesNo EnableOptionSix
        {
            get { return delConfigSupInTextFlag; }
            set { delConfigSupInTextFlag = value; }
        }

        /// <summary>Backs DelConfigUiInAltPath.</summary>
        private GTYesNo EnableOptionSeven
        {
            get { return delConfigUiInAltPathFlag; }
            set { delConfigUiInAltPathFlag = value; }
        }

        /// <summary>Backs DelConfigUiInHome.</summary>
        private GTYesNo EnableOptionEight
        {
            get { return delConfigUiInHomeFlag; }
            set { delConfigUiInHomeFlag = value; }
        }

        /// <summary>Backs DelConfigUiInStart.</summary>
        private GTYesNo EnableOptionNine
        {
            get { return delConfigUiInStartFlag; }
            set { delConfigUiInStartFlag = value; }
        }

        /// <summary>Backs DelConfigUiInText.</summary>
        private GTYesNo EnableOptionTen
        {
            get { return delConfigUiInTextFlag; }
            set { delConfigUiInTextFlag = value; }
        }

        /// <summary>Backs DeleteConfVal.</summary>
        private GTYesNo EnableOptionEleven
        {
            get { return deleteConfValFlag; }
            set { deleteConfValFlag = value; }
        }

        /// <summary>Backs DisplayCreoSel.</summary>
        private GTYesNo EnableOptionTwelve
        {
            get { return displayCreoSelFlag; }
            set { displayCreoSelFlag = value; }
        }

        /// <summary>Backs DisplayInvalidProjects.</summary>
        private GTDisplayProjects DisplayProjectsMode
        {
            // GTDisplayProjects is passed through unchanged, just like the GTYesNo members on
            // either side of it.
            get { return displayInvalidProjectsValue; }
            set { displayInvalidProjectsValue = value; }
        }

        /// <summary>Backs DisplayLangSel.</summary>
        private GTYesNo EnableOptionThirteen
        {
            get { return displayLangSelFlag; }
            set { displayLangSelFlag = value; }
        }

        /// <summary>Backs DupGroup.</summary>
        private GTYesNo EnableOptionFourteen
        {
            get { return dupGroupFlag; }
            set { dupGroupFlag = value; }
        }

        #endregion Backing properties of GTCreoViewModel.cs

        #region Backing properties of GTCreoViewModel.SystemEnvs.cs

        /// <summary>Backs TrailDir.</summary>
        private string TrailDir_
        {
            // Get and set share the field textNine, so a value written through TrailDir_ is seen
            // by any code that reads textNine directly, and the reverse also holds.
            get { return textNine; }
            set { textNine = value; }
        }

        /// <summary>Backs UseAltPath.</summary>
        private GTYesNo WcYesNo
        {
            get { return wcContextFlag; }
            set { wcContextFlag = value; }
        }

        /// <summary>Backs UsePdm.</summary>
        private GTTbxSearchMode SearchMode
        {
            // The field differs from the property only in case. Because C# names are
            // case-sensitive, the getter returns the field rather than calling itself, so there is
            // no recursion.
            get { return searchMode; }
            set { searchMode = value; }
        }

        /// <summary>Backs UserConfigDir.</summary>
        private string UserConfigDir_
        {
            get { return firstText; }
            set { firstText = value; }
        }

        /// <summary>Backs UserConfigPro.</summary>
        private string UserConfigPro_
        {
            get { return secondText; }
            set { secondText = value; }
        }

        /// <summary>Backs UserConfigUi.</summary>
        private string UserConfigUi_
        {
            // An empty string is stored as an empty string and is not turned into null, so a
            // reader has to test for both cases separately.
            get { return elrotraNameText; }
            set { elrotraNameText = value; }
        }

        /// <summary>Backs WcContext.</summary>
        private string WcContext_
        {
            get { return fourthText; }
            set { fourthText = value; }
        }

        /// <summary>Backs WcContextType.</summary>
        private GTElrotraWcContextType WcContextType2
        {
            // This member carries GTElrotraWcContextType, and any value of that enum type, defined
            // or not, is kept unchanged.
            get { return elrotraWcContextTypeValue; }
            set { elrotraWcContextTypeValue = value; }
        }

        /// <summary>Backs WcSetOnline.</summary>
        private GTYesNo SecondYesNo
        {
            // As with SearchMode, the property and its field differ only in case, and the getter
            // reads the field directly.
            get { return secondYesNo; }
            set { secondYesNo = value; }
        }

        /// <summary>Backs WcSrvName.</summary>
        private string WcSrvName_
        {
            get { return fifthText; }
            set { fifthText = value; }
        }

        /// <summary>Backs WcSrvUrl.</summary>
        private string WcSrvUrl_
        {
            get { return sixthText; }
            set { sixthText = value; }
        }

        /// <summary>Backs WcWs.</summary>
        private string WcWs_
        {
            get { return seventhText; }
            // This is the last of the string members. Each string member in this region writes its
            // own field, so setting WcWs_ leaves WcSrvName_ and WcSrvUrl_ as they were.
            set { seventhText = value; }
        }

        #endregion Backing properties of GTCreoViewModel.SystemEnvs.cs
    }
}
