/*
 * A view model that exposes Creo system environment settings through interface-named properties.
 * Almost every property has no storage of its own. Each one forwards its get and set to a
 * generically named property of this partial class, such as FirstOption, EnableOptionOne or
 * ConfigLocation, so both names share one value. The string properties work differently: they read
 * a private buffer directly but write through a setter method. As a result, the value read back is
 * whatever that method leaves in the buffer.
 */
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB;
using GARDENOR.Shared;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Enums.ELROTRA;

namespace GARDENOR.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public sealed partial class GTCreoViewModel :
        GTAbstractProjectViewModel<GTCreoToolTipViewModel>,
        IGTCreoSystemEnvs,
        IGTHasStandardSystemEnvs,
        IGTHasDefaults<IGTCreoSystemEnvs>,
        IGTHasIdentifier,
        IGTSystemEnvs
    {
        #region Consts
        private const string ValidationNoValidPath = "Validation_No_Valid_Path";
        #endregion Consts

        #region Private Members
        private GTSimpleCommand _txTBoxButtonCmdWithParameter = null;
        /// <summary>
        /// Backing store for CreoAgentHome. The getter reads it directly, while writes go only
        /// through SetThirdStringValue.
        /// </summary>
        private string agentHomeBuffer;
        private GTYesNo autoRegFlag;
        private GTYesNo autoRenFlag;
        /// <summary>
        /// Backing store for BrowserUrls, written through SetSecondStringValue rather than by the
        /// property setter itself.
        /// </summary>
        private string browserUrlsBuffer;
        private GTYesNo calLicExtFlag;
        private GTYesNo compressWsFlag;
        private GTConfigFileLocation configFileLocationValue;
        private GTYesNo configInHomeFlag;
        private GTYesNo copyConfigProFlag;
        private GTYesNo copyConfigSupFlag;
        private GTYesNo copyConfigUiFlag;
        private GTYesNo copyConfValFlag;
        /// <summary>
        /// Backing store for Data, written through SetFourthStringValue.
        /// </summary>
        private string dataBuffer;
        /// <summary>
        /// Backing store for AltPath. The setter hands the value to SetStoredStartkey, so this
        /// field changes only as that method decides.
        /// </summary>
        private string altPathBuffer;
        /// <summary>
        /// Nullable, so an unset value stays distinct from zero.
        /// </summary>
        private int? configuredThreadCount;
        private GTYesNo delConfigProInAltPathFlag;
        private GTYesNo delConfigProInHomeFlag;
        private GTYesNo delConfigProInStartFlag;
        private GTYesNo delConfigProInTextFlag;
        private GTYesNo delConfigSupInAltPathFlag;
        private GTYesNo delConfigSupInTextFlag;
        private GTYesNo delConfigUiInAltPathFlag;
        private GTYesNo delConfigUiInHomeFlag;
        private GTYesNo delConfigUiInStartFlag;
        private GTYesNo delConfigUiInTextFlag;
        private GTYesNo deleteConfValFlag;
        private GTYesNo displayCreoSelFlag;
        private GTDisplayProjects displayInvalidProjectsValue;
        private GTYesNo displayLangSelFlag;
        private GTYesNo dupGroupFlag;
        private GTYesNo dupGroupOptionFlag;
        private GTYesNo altPathOptionFlag;
        private GTYesNo enableOptionSeventeen;
        private GTYesNo enableOptionEighteen;
        private GTYesNo enableOptionNineteen;
        private GTCreoLicServerDto creoLicServerDto;
        /// <summary>
        /// Its type is the same interface this class implements, so it can hold another object of
        /// the same settings shape.
        /// </summary>
        private IGTCreoSystemEnvs parentCreoSystemEnvs;
        private GTYesNo enableOptionTwenty;
        private long licTimestamp;
        private GTCreoLangId creoLangId;
        private GTCreoLicServerDto creoLicServerBackupDto;
        private int? maxLicCountValue;
        private int? minLicCountValue;
        private string licServerHostText;
        private GTYesNo configUiOptionFlag;
        private GTYesNo configSupOptionFlag;
        private string creoVersionText;
        private string creoInstallPathText;
        private string creoLangText;
        private string creoLicPortText;
        private string creoAgentUrlText;
        private int? optionalIntThree;
        private int? optionalIntFour;
        private string psfSyncPathText;
        private string psfSyncNameText;
        private GTYesNo psfSyncFlag;
        private GTYesNo uiFileFlag;
        private IGTStandardSystemEnvs standardEnvs;
        private int? optionalIntFive;
        private GTYesNo tbxSearchFlag;
        private GTYesNo elrotraWcFlag;
        private GTPsfSyncType psfSyncType;
        private long longValue;
        private int? optionalIntSix;
        private string textNine;
        private GTUiFileLocation uiFileLocation;
        private GTYesNo wcContextFlag;
        private GTTbxSearchMode searchMode;
        private string firstText;
        private string secondText;
        private string elrotraNameText;
        private string fourthText;
        private GTElrotraWcContextType elrotraWcContextTypeValue;
        private GTYesNo secondYesNo;
        private string fifthText;
        private string sixthText;
        private string seventhText;
        #endregion Private Members

        #region IGTCreoSystemEnvs Implementation
        /// <summary>
        /// Reads and writes are asymmetric here. Assigning "X" and reading back yields "X" only if
        /// SetStoredStartkey stores it unchanged in altPathBuffer.
        /// </summary>
        public string AltPath
        {
            get { return altPathBuffer; }
            set { SetStoredStartkey(value); }
        }

        /// <summary>
        /// Pure forwarding to FirstOption. Setting AutoReg = Yes makes FirstOption read Yes too,
        /// and the reverse also holds, since only one value exists.
        /// </summary>
        public GTYesNo AutoReg
        {
            get { return FirstOption; }
            set { FirstOption = value; }
        }

        public GTYesNo AutoRen
        {
            get { return SecondOption; }
            set { SecondOption = value; }
        }

        /// <summary>
        /// Like AltPath, the getter returns the buffer while the setter delegates, so validation or
        /// normalisation in SetSecondStringValue decides what is kept.
        /// </summary>
        public string BrowserUrls
        {
            get { return browserUrlsBuffer; }
            set { SetSecondStringValue(value); }
        }
        
        public GTYesNo CalLicExtensions
        {
            get { return ThirdOption; }
            set { ThirdOption = value; }
        }

        public GTYesNo CompressWs
        {
            get { return FourthOption; }
            set { FourthOption = value; }
        }

        /// <summary>
        /// Forwards to ConfigLocation, so the enum value is shared with whatever reads that
        /// property.
        /// </summary>
        public GTConfigFileLocation ConfigFileLocation
        {
            get { return ConfigLocation; }
            set { ConfigLocation = value; }
        }

        public GTYesNo ConfigInHome
        {
            get { return FifthOption; }
            set { FifthOption = value; }
        }

        public GTYesNo CopyConfigPro
        {
            get { return SixthOption; }
            set { SixthOption = value; }
        }

        public GTYesNo CopyConfigSup
        {
            get { return SeventhOption; }
            set { SeventhOption = value; }
        }

        public GTYesNo CopyConfigUi
        {
            get { return EighthOption; }
            set { EighthOption = value; }
        }

        public GTYesNo CopyConfVal
        {
            get { return NinthOption; }
            set { NinthOption = value; }
        }

        /// <summary>
        /// Writes go through SetThirdStringValue and reads come from agentHomeBuffer. Both must
        /// refer to the same field for a round trip to hold.
        /// </summary>
        public string CreoAgentHome
        {
            get { return agentHomeBuffer; }
            set { SetThirdStringValue(value); }
        }

        public string Data
        {
            get { return dataBuffer; }
            set { SetFourthStringValue(value); }
        }

        /// <summary>
        /// Forwards to ConfiguredThreadCount. Null assigned here arrives there as null, and a value
        /// such as 30 reads back as 30 through either name.
        /// </summary>
        public int? DefaultLicBorrowDuration
        {
            get { return ConfiguredThreadCount; }
            set { ConfiguredThreadCount = value; }
        }

        /// <summary>
        /// The DelConfig* properties map in declaration order onto EnableOptionOne through
        /// EnableOptionTen. Reordering them would silently change which stored flag each setting
        /// uses.
        /// </summary>
        public GTYesNo DelConfigProInAltPath
        {
            get { return EnableOptionOne; }
            set { EnableOptionOne = value; }
        }

        public GTYesNo DelConfigProInHome
        {
            get { return EnableOptionTwo; }
            set { EnableOptionTwo = value; }
        }

        public GTYesNo DelConfigProInStart
        {
            get { return EnableOptionThree; }
            set { EnableOptionThree = value; }
        }

        public GTYesNo DelConfigProInText
        {
            get { return EnableOptionFour; }
            set { EnableOptionFour = value; }
        }

        /// <summary>
        /// Fifth in the EnableOption sequence. The Sup variants have only AltPath and Text forms,
        /// so the numbering jumps straight to the Ui group after EnableOptionSix.
        /// </summary>
        public GTYesNo DelConfigSupInAltPath
        {
            get { return EnableOptionFive; }
            set { EnableOptionFive = value; }
        }

        public GTYesNo DelConfigSupInText
        {
            get { return EnableOptionSix; }
            set { EnableOptionSix = value; }
        }

        public GTYesNo DelConfigUiInAltPath
        {
            get { return EnableOptionSeven; }
            set { EnableOptionSeven = value; }
        }

        public GTYesNo DelConfigUiInHome
        {
            get { return EnableOptionEight; }
            set { EnableOptionEight = value; }
        }

        public GTYesNo DelConfigUiInStart
        {
            get { return EnableOptionNine; }
            set { EnableOptionNine = value; }
        }

        public GTYesNo DelConfigUiInText
        {
            get { return EnableOptionTen; }
            set { EnableOptionTen = value; }
        }

        /// <summary>
        /// Continues the same numbering with EnableOptionEleven. DeleteConfVal therefore shares its
        /// value with that generic flag, not with the deleteConfValFlag field.
        /// </summary>
        public GTYesNo DeleteConfVal
        {
            get { return EnableOptionEleven; }
            set { EnableOptionEleven = value; }
        }

        public GTYesNo DisplayCreoSel
        {
            get { return EnableOptionTwelve; }
            set { EnableOptionTwelve = value; }
        }

        /// <summary>
        /// An enum rather than a yes/no flag. It forwards to DisplayProjectsMode, which holds the
        /// shared value.
        /// </summary>
        public GTDisplayProjects DisplayInvalidProjects
        {
            get { return DisplayProjectsMode; }
            set { DisplayProjectsMode = value; }
        }

        /// <summary>
        /// Uses EnableOptionThirteen because EnableOptionTwelve is already taken by DisplayCreoSel
        /// just above.
        /// </summary>
        public GTYesNo DisplayLangSel
        {
            get { return EnableOptionThirteen; }
            set { EnableOptionThirteen = value; }
        }

        /// <summary>
        /// Maps to EnableOptionFourteen, the last EnableOption slot used by these interface
        /// properties.
        /// </summary>
        public GTYesNo DupGroup
        {
            get { return EnableOptionFourteen; }
            set { EnableOptionFourteen = value; }
        }


        #endregion
    }
}
