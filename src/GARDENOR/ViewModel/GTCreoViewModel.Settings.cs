/*
 * Part of a partial view model that holds Creo system environment settings as plain
 * auto-properties, which together satisfy the IGTCreoSystemEnvs interface. It also validates those
 * settings per property. The Error property reports nothing at the object level. The string
 * indexer returns null for a valid property, or a translated message for an invalid one. Only the
 * key file and a fixed set of directory properties are checked.
 */
using Api.Enums.ELROTRA;
using Database.Model.Templates.System;
using GARDENOR.Shared.DB.DTO;
using Shared.i18n;
using GARDENOR.Shared.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using System;

namespace GARDENOR.ViewModel
{
    public sealed partial class GTCreoViewModel : GTAbstractProjectViewModel<GTCreoToolTipViewModel>, IGTCreoSystemEnvs
    {
        public global::Shared.Enums.ELROTRA.GTYesNo EnableStopBatches { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo EnableWfKeys { get; set; }

        /// <summary>
        /// Always empty, so object-level errors never appear. Every validation message comes from
        /// the indexer below, per property name.
        /// </summary>
        public override string Error
        {
            get { return string.Empty; }
        }

        public global::Shared.Enums.ELROTRA.GTYesNo FilterCreoLang { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo GetLicExtensions { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo GetUsedBy { get; set; }

        public GTCreoLicServerDto GlobalLicServer { get; set; }

        public IGTCreoSystemEnvs GlobalValues { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo GtfcAdmin { get; set; }

        public long Id { get; set; }

        /// <summary>
        /// Returns null when the named property is valid and a translated message otherwise. An
        /// empty value always counts as valid, so clearing a field removes its error.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(ProeStdKey):
                        // The suffix check is case-sensitive. For example, "std.psf" passes, while
                        // "std.PSF" or "std.txt" yields the Validation_No_Valid_PsfKey message.
                        return ProeStdKey.IsEmpty() || ProeStdKey.EndsWith(".psf") ? null : GTLangUtil.GetTranslation("Validation_No_Valid_PsfKey");
                    case nameof(ProeUserDir):
                        // All the directory properties share the same path check and the same
                        // ValidationNoValidPath message key, so adding another path field means
                        // adding another case in this same form.
                        return ProeUserDir.IsEmpty() || ProeUserDir.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);

                    case nameof(Data):
                        return Data.IsEmpty() || Data.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);

                    case nameof(TrailDir):
                        return TrailDir.IsEmpty() || TrailDir.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);

                    case nameof(PlotConfigDir):
                        return PlotConfigDir.IsEmpty() || PlotConfigDir.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);
                    case nameof(PlotFileDir):
                        return PlotFileDir.IsEmpty() || PlotFileDir.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);
                    case nameof(PtcWfRoot):
                        return PtcWfRoot.IsEmpty() || PtcWfRoot.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);

                    case nameof(UserConfigDir):
                        return UserConfigDir.IsEmpty() || UserConfigDir.IsValidPath() ? null : GTLangUtil.GetTranslation(GTCreoViewModel.ValidationNoValidPath);
                }

                // Any other property name gets no error. This includes ProeDir, PtcWfCache, Mc and
                // the numeric and yes/no settings, so they are never flagged here.
                return null;
            }
        }

        public GTCreoLangId Lang { get; set; }

        public GTCreoLicServerDto LicServer { get; set; }

        public int? MaxHttpUpload { get; set; }

        public int? MaxLicBorrowDuration { get; set; }

        public string Mc { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo OnlyProjectKey { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo OptimizeActivex { get; set; }

        public string PlotConfigDir { get; set; }

        public string PlotFileDir { get; set; }

        public string ProeDir { get; set; }

        public string ProeStdKey { get; set; }

        public string ProeUserDir { get; set; }

        public int? ProWtThreads { get; set; }

        public int? PTCDefaultLicServer { get; set; }

        public string PtcWfCache { get; set; }

        public string PtcWfRoot { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo ShowLics { get; set; }

        public global::Shared.Enums.ELROTRA.GTYesNo ShowNewVersionNotification { get; set; }

        public IGTStandardSystemEnvs StandardSystemEnvs { get; set; }
    }
}
