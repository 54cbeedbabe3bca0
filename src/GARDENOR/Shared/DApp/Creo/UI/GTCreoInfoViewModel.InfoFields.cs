/*
 * Backing fields of the GTCreoInfoViewModel partial class. They hold configurations keyed by
 * string, the default and active configuration, and the title, subtitle, path, version, owner,
 * status and note texts.
 */
using System;
using System.Collections.Concurrent;
using GARDENOR.Shared.DApp.Generic.ViewModel;
using GARDENOR.Shared.DApp.ViewModel;

namespace GARDENOR.Shared.DApp.Creo.UI
{
    public partial class GTCreoInfoViewModel : GTGenericInfoViewModel, IDisposable
    {
        private GTObservableConcurrentDictionary<string, GTGenericConfigViewModel> genericConfigs;

        private GTGenericConfigViewModel defaultConfig;

        private GTGenericConfigViewModel activeConfig;

        private string infoTitle;

        private string infoSubtitle;

        private string infoPath;

        private string infoVersion;

        private string infoOwner;

        private string infoStatus;

        private string infoNote;
    }
}
