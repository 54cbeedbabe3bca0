/*
 * Declares the private state of the partial GTCreoViewModel class as plain fields with no
 * initializers, so each one starts at its type's default value.
 */
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using GARDENOR.Shared.ViewModel;
using Api.Enums.ELROTRA;
using Shared.Enums.ELROTRA;

namespace GARDENOR.ViewModel
{
    public sealed partial class GTCreoViewModel :
        GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs
    {
        private GTCreoLangId CreoLangId;

        private GTCreoLicServerDto LicServer2;

        /// <summary>
        /// Being nullable, this field starts as null, which keeps "no value" distinct from zero.
        /// </summary>
        private int? OptionalIntOne;

        private int? OptionalIntTwo;

        /// <summary>
        /// Starts as null rather than an empty string, like every other string field here.
        /// </summary>
        private string TextOne;

        private GTYesNo YesNoOne;

        private GTYesNo YesNoTwo;

        private string TextTwo;

        private string TextThree;

        private string TextFour;

        private string TextFive;

        private string TextSix;

        private int? OptionalIntThree;

        private int? OptionalIntFour;

        private string TextSeven;

        private string TextEight;

        private GTYesNo YesNoThree;

        private GTYesNo YesNoFour;

        /// <summary>
        /// Interface-typed, so it stays null until it is assigned.
        /// </summary>
        private IGTStandardSystemEnvs StandardEnvs;

        private int? OptionalIntFive;

        private GTYesNo YesNoFive;

        private GTYesNo YesNoSix;

        private GTPsfSyncType PsfSyncType;

        /// <summary>
        /// Not nullable, so it starts at zero rather than null.
        /// </summary>
        private long LongValue;

        private int? OptionalIntSix;

        private string TextNine;

        private GTUiFileLocation UiFileLocation2;
    }
}
