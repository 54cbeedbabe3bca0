/*
 * Partial view-model part that declares the form fields of GTCedViewModel: string settings for
 * directories, Java home, license server, plot file and language, a collection of deletion items
 * that is flattened into a delimited string, and a read-only global values object. Attributes on
 * each property give the form its grouping (Location), its order (Index), a label key and German
 * and English display, prompt and tool-tip texts. Because every field is marked
 * IgnoreAutoChangeNotification, each setter raises OnPropertyChanged itself. Lang differs from the
 * rest: a new value must be in SelectableLangs and confirmed through DialogService, and it is
 * stored only after the answer arrives. The constructor passes its services straight to the base
 * class.
 */
#region

using Database.Extensions;
using Database.Model.Datasets;
using Database.Model.Datasets.CutUIDsElrotra;
using Database.Model.Extensions;
using Database.Model.Interfaces;
using Database.Model.Modules.Formulas.Attributes;
using Database.Model.Modules.Forms;
using Database.Model.Modules.Forms.Attributes;
using Database.Model.Templates;
using Database.Model.Templates.Configs;
using Database.Model.Templates.Environment;
using Database.Model.Templates.MetaData;
using Database.Model.Templates.MetaData.LabelAttributes;
using Database.Model.Templates.System;
using GT.App.Core.QueryBuilder;
using GT.Net.Rest.Context;
using GT.Net.Rest.Exceptions;
using GARDENOR.Clients.Basic.Types.SUI;
using GARDENOR.Clients.Basic.UI.Common.UI.LoadedControls;
using GARDENOR.Clients.Basic.ViewModel;
using GARDENOR.Clients.Core;
using GARDENOR.Clients.Core.Streams;
using GARDENOR.Clients.Modules.Core.Debug.V2;
using GARDENOR.Clients.Modules.History.UI;
using GARDENOR.Clients.Modules.Protocols.Basic.Types;
using GARDENOR.Clients.Modules.Protocols.UI.DynamicTextBoxed;
using GARDENOR.Clients.Modules.Protocols.UI.DynamicTextBoxed.AutoGen;
using GARDENOR.Clients.Modules.Rest.Core.Context;
using GARDENOR.Models.DTO;
using GARDENOR.Shared.BlankLanguage.ViewModel;
using GARDENOR.Shared.DApp.CoCreate.UI.ToolTips;
using GARDENOR.Shared.Dataset.Enums.MetaData;
using GARDENOR.Shared.Dataset.Enums.Modules.Forms;
using GARDENOR.Shared.ViewModel;
using Microsoft.WindowsAPICodePack.Dialogs;
using PostSharp.Patterns.Attributes;
using PostSharp.Patterns.Contracts;
using PostSharp.Patterns.Model;
using Quartz.Util;
using Shared.Base.Attributes.ClassAtributes;
using Shared.Base.Attributes.FieldAtributes;
using Shared.Base.Attributes.GenerateAtributes;
using Shared.Enums.MetaData;
using Shared.Enums.ELROTRA;
using Shared.Interfaces;
using Shared.Interfaces.Datasets;
using Shared.Interfaces.Modules.Forms;
using Shared.Interfaces.ToolTips;
using Shared.Protocols.Basic.Types;
using Shared.Scripting.Blankly.Blankly;
using SUI.Base;
using SUI.Base.Controls;
using SUI.Base.Controls.Advanced;
using SUI.Base.Controls.ContentControls;
using SUI.Facade;
using SUI.WPF.Base.Controls.Common;
using SVGImage.SVG;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using TA.Abstractions;
using TA.Log;
using DALDEFEN.Model.Creo.GARDENOR;
using DALDEFEN.Model.Datasets.CutUIDsSwitchbypass;
using DALDEFEN.Shared.UI.Datasets.CutUID;
using DALDEFEN.Shared.UI.Datasets.CutUIDsSwitchbypass;
using CloseAction = SUI.Base.Controls.Advanced.CloseAction;
using Convert = System.Convert;
using Image = System.Windows.Controls.Image;
using Path = SUI.Base.Controls.Advanced.Path;
using TextBox = SUI.Base.Controls.TextBox;

#endregion

namespace GARDENOR.Shared.DApp.CoCreate.UI;

[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
public sealed partial class GTCedViewModel : GTAbstractProjectViewModel<GTCedToolTipViewModel>, IGTCedSystemEnvs,
    IGTHasStandardSystemEnvs, IGTSystemEnvs, IGTHasDefaults<IGTCedSystemEnvs>, IGTHasIdentifier {
    /// <summary>
    ///     Gets or sets the source file directory.
    /// </summary>
    /// <value>
    ///     The source file directory.
    /// </value>
    [SerializationStructureIgnore]
    [IgnoreAutoChangeNotification]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "sourceFileDir")]
    [Index(1)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Quelldatei Verzeichnis")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Wählen Sie für die Quelldatei ein Verzeichnis aus")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Wählen Sie für die Quelldatei ein Verzeichnis aus")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Source file directory")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Select a directory for the source file")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Select a directory for the source file")]
    public string DelFiles {
        // The value lives in _sourceFileDir, which DelFilesCollection's setter also writes through
        // this property.
        get => _sourceFileDir;
        set {
            // Stored as given, with no check for an existing directory or for null.
            _sourceFileDir = value;
            OnPropertyChanged(nameof(DelFiles));
        }
    }

    /// <summary>
    ///     Gets or sets the folders to be deleted.
    /// </summary>
    /// <value>
    ///     The folders to be deleted.
    /// </value>
    [SerializationStructureIgnore]
    [IgnoreAutoChangeNotification]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "system_environment_del_folder_names")]
    [Index(2)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Namen der Ordner, die in der Nähe gelöscht werden sollen")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Namen der Ordner, die in der Nähe gelöscht werden sollen, getrennt durch Semicolons")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Namen der Ordner, die in der Nähe gelöscht werden sollen, getrennt durch Semicolons")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Names of the folders to be deleted in the vincinity")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Names of the folders to be deleted in the vincinity, separated BY Semicolons")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Names of the folders to be deleted in the vincinity, separated by Semicolons")]
    [JsonIgnore]
    [Ignore(IgnoreContractType.DbMetaData)]
    public ObservableCollection<GTCedDelItem> DelFilesCollection {
        // Backed by _sourceFileDirs; reading it hands out the live collection, so items added or
        // removed through it do not refresh DelFiles.
        get => _sourceFileDirs;
        set {
            _sourceFileDirs = value;
            // Only a reassignment keeps the two views in step: the items are joined with
            // DEL_PATH_DELIMITER and written through DelFiles, which raises the change
            // notification; no notification is raised under DelFilesCollection's own name.
            DelFiles = value.UILoadedCollectionWithDelimiterToString(GlobehaviorConstants.DEL_PATH_DELIMITER);
        }
    }

    /// <summary>
    ///     Gets or sets the global environment.
    /// </summary>
    /// <value>
    ///     The global environment.
    /// </value>
    [IgnoreAutoChangeNotification]
    [Index(0)]
    [ReadOnly(true)]
    [Location("Components")]
    [Label(GTLabelTypes.Form, "globalEnvironment")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "globale Variablen")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "globale Variablen")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "globale Variablen")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "global variables")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "global variables")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "global variables")]
    public IGTCedSystemEnvs GlobalValues {
        // ReadOnly(true) marks the field read-only for the form, but the setter stays public so
        // code can replace the whole object and notify bindings.
        get => _globalValues;
        set {
            _globalValues = value;
            OnPropertyChanged(nameof(GlobalValues));
        }
    }

    /// <summary>
    ///     Gets or sets the Creo installation directory.
    /// </summary>
    /// <value>
    ///     The Creo installation directory.
    /// </value>
    [GTCreoNonParameterized("INSTALL_DIR")]
    [SerializationStructureIgnore]
    [IgnoreAutoChangeNotification]
    [ForeignKey(nameof(GTCedPartitionTextBox))]
    [TA.Abstractions.File(TA.Abstractions.FileType.Directory)]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "creoInstallationDirectory")]
    [Index(3)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Creo Installationsverzeichnis")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Wählen Sie ein Verzeichnis für die Creo Installation")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Wählen Sie ein Verzeichnis für die Creo Installation")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Creo install directory")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Select a directory for the creo installation")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Select a directory for the creo installation")]
    public string InstallDir {
        // The value is kept as given; the Directory file attribute and the ForeignKey link to
        // GTCedPartitionTextBox only describe how the field is presented.
        get => _installDir;
        set {
            _installDir = value;
            OnPropertyChanged(nameof(InstallDir));
        }
    }

    /// <summary>
    ///     Gets or sets the Java home directory.
    /// </summary>
    /// <value>
    ///     The Java home directory.
    /// </value>
    [IgnoreAutoChangeNotification]
    [SerializationStructureIgnore]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "java_home")]
    [Index(4)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Java Home")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Java Home")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Java Home")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Java Home")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Java Home")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Java Home")]
    [GTVisibleIfContains(FileName = "cased", RelativeControlRef = typeof(GTCedITextBox))]
    public string JavaHome {
        // The value is kept in the field named _licenseEnvSource and is reported under JavaHome.
        get => _licenseEnvSource;
        set {
            _licenseEnvSource = value;
            OnPropertyChanged(nameof(JavaHome));
        }
    }

    /// <summary>
    ///     Gets or sets the language.
    /// </summary>
    /// <value>
    ///     The language.
    /// </value>
    [GTCreoGenericMulti("COED_LANG", "true")]
    [SerializationStructureIgnore]
    [IgnoreAutoChangeNotification]
    [BlankState<LanguageBlankDataTypes, GTLanguages>(LanguageBlankDataTypes.LANGUAGE)]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "coed_lang")]
    [Index(5)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Sprache")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Bitte wählen Sie die Sprache aus.")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Bitte wählen Sie die Sprache aus.")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Language")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Please select the language.")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Please select the language.")]
    [ItemCollectionExtern(nameof(SelectableLangs), typeof(GTCedViewModel), BindingMode.TwoWay, nameof(Lang))]
    public string Lang {
        get => _lang;
        set {
            // Only names that SelectableLangs produces are accepted; any other value falls back to
            // the current _lang, so the test below finds no change and nothing else happens.
            // Example: "German" has six letters, so it is not in the list, and Lang = "German" is
            // ignored.
            if (SelectableLangs != null && !SelectableLangs.Contains(value)) {
                value = _lang;
            }

            // A real change is not stored here. The setter returns at once and _lang keeps its old
            // value until the user answers the dialog. Without a DialogService a differing value
            // is not stored at all.
            if (_lang != value && DialogService != null) {
                // Runs after the message box task has finished, so d.Result does not block; if
                // that task faulted, reading Result throws inside this continuation.
                Action<Task<MessageBoxResult>> checkForComment = d => {
                    var result = d.Result;
                    var que = Queue.Default;
                    // The state change and the notification are enqueued on Queue.Default rather
                    // than run on the continuation's own thread; UpdateQueue is called right after
                    // enqueuing.
                    que.Enqueue(() => {
                        // The status bar view model is looked up on each answer and waited on
                        // synchronously; if it is missing or does not implement IStatusBarService,
                        // the null-conditional calls below skip logging and the language update
                        // still proceeds.
                        var viewModel = ViewModel.Default.ResolveViewModelIfExists(StatusBarViewModel.ViewModelIdentifier)
                            .Result;
                        var statusBarService = viewModel as IStatusBarService;
                        if (result == MessageBoxResult.Yes) {
                            statusBarService
                                ?.WriteToOutputLog(
                                    $"The Locals have been changed on the {nameof(GTCedViewModel)} to {value}.",
                                    MessageType.Info);
                            // Stores the captured value from the original set call, not whatever
                            // the property holds now.
                            _lang = value;
                        } else {
                            statusBarService?.WriteToOutputLog(
                                $"{nameof(GTCedViewModel)} changes to the language has been canceled.",
                                MessageType.Info);
                        }

                        // Raised on both answers: after No, a two-way bound selector that already
                        // shows the rejected choice re-reads the getter and returns to the stored
                        // language.
                        OnPropertyChanged(nameof(Lang));
                    });
                    que.UpdateQueue();
                };
                // Yes is the default button; ContinueWith runs checkForComment however the task
                // ends, including on fault or cancellation.
                DialogService.ShowMessageBoxAsync(this, LanguageBlankConstants.LANGUAGE_SELECTION_MESSAGE,
                    LanguageBlankConstants.LANGUAGE_SELECTION_MESSAGE_TITLE, MessageBoxButton.YesNo,
                    MessageBoxImage.Information, MessageBoxResult.Yes).ContinueWith(checkForComment);
            }
        }
    }

    /// <summary>
    ///     Gets or sets the license server.
    /// </summary>
    /// <value>
    ///     The license server.
    /// </value>
    [IgnoreAutoChangeNotification]
    [SerializationStructureIgnore]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "licenseServer")]
    [Index(6)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Lizensson-Server")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Geben Sie den Lizensson-Server an")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Geben Sie den Lizensson-Server an")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "CoCreate license server")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Specify the license server for CoCreate")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Specify the license server for CoCreate")]
    public string LicenseServer {
        // The value is kept in the field named _defaultFileDir and is reported under
        // LicenseServer.
        get => _defaultFileDir;
        set {
            _defaultFileDir = value;
            OnPropertyChanged(nameof(LicenseServer));
        }
    }

    /// <summary>
    ///     Gets or sets the plot file.
    /// </summary>
    /// <value>
    ///     The plot file.
    /// </value>
    [GTCreoNonParameterized("COED_PLOT_FILE")]
    [SerializationStructureIgnore]
    [IgnoreAutoChangeNotification]
    [Ignore(IgnoreContractType.PreseneterDb)]
    [Ignore(IgnoreContractType.DbMetaData)]
    [Ignore(IgnoreContractType.Creo)]
    [Location("Home")]
    [Label(GTLabelTypes.Form, "plotFile")]
    [Index(7)]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.German, "Plot-Datei")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.German, "Plot File")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.German, "Plot File")]
    [GTLanguageViewModel(Constants.DIRECTORY_NAME, GTLanguages.English, "Plot file")]
    [GTLanguageViewModel(Constants.PROMPT_NAME, GTLanguages.English, "Plot File")]
    [GTLanguageViewModel(Constants.TOOL_TIP_NAME, GTLanguages.English, "Plot File")]
    public string PlotFile {
        // Ignore entries for the presenter database, DB metadata and Creo contract types sit
        // alongside the GTCreoNonParameterized mapping; the accessors themselves are a plain
        // stored string.
        get => _plotFile;
        set {
            _plotFile = value;
            OnPropertyChanged(nameof(PlotFile));
        }
    }

    [IgnoreAutoChangeNotification]
    [SerializationStructureIgnore]
    public ObservableCollection<string> SelectableLangs {
        // A new collection is built on every read, including each time Lang's setter checks
        // membership. Enum values below or equal to None are dropped by numeric comparison, and
        // only members whose name is exactly two characters stay. Aliased members share a value,
        // and GetName returns one name for each of them, so Distinct removes the repeats. The
        // names are sorted with the default string comparer and added one by one to the seed
        // collection.
        get {
            return Enum.GetValues(typeof(GTLanguages))
                .Cast<GTLanguages>()
                .Where(l => l > GTLanguages.None && (Enum.GetName(typeof(GTLanguages), l)?.Length ?? -1) == 2)
                .Select(el => Enum.GetName(typeof(GTLanguages), el))
                .Distinct()
                .OrderBy(n => n)
                .Aggregate(new ObservableCollection<string>(), (oC, v) => {
                    // Aggregate is used only to fill the seed ObservableCollection, which is
                    // returned as the final accumulator.
                    oC.Add(v);
                    return oC;
                });
        }
        // The assigned value is discarded, because the list always comes from the enum; setting it
        // just raises the notification so bindings re-read a freshly built list.
        set { OnPropertyChanged(nameof(SelectableLangs)); }
    }

    /// <summary>
    /// One entry of DelFilesCollection holding a source and a target path. The plain
    /// auto-properties raise no change notifications when they are edited.
    /// </summary>
    public sealed class GTCedDelItem : ViewModelBase {
        public string SourceTextPath { get; set; }
        public string TargetTextPath { get; set; }
    }

    /// <summary>
    /// All six services are forwarded to the base class unchanged. No field of this part is
    /// initialized, so _lang starts as null and the first accepted language choice counts as a
    /// change that opens the confirmation dialog.
    /// </summary>
    public GTCedViewModel(INodeService nodeService, IRestContext restContextService, IDialogService dialogService,
        IIconProvider iconProvider, IBalloonProvider balloonProvider, GTCedToolTipViewModel toolTipViewModel)
        : base(nodeService, restContextService, dialogService, iconProvider, balloonProvider, toolTipViewModel) { }
}
