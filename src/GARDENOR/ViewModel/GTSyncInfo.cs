using PostSharp.Patterns.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.ViewModel;

namespace GARDENOR.ViewModel
{
    /// <summary>
    /// Represents information about time synchronization
    /// </summary>
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSyncInfo : GTBindableBaseNoValidation
    {
        private string _hour;
        private string _interval;
        private string _local;
        private string _minute;
        private string _ping;
        private string _server;
        private GTSyncCronType _syncType;

        private string _syncMethod;
        private string _timeZone;

        /// <summary>
        /// Gets or sets value indication time hour
        /// </summary>
        public string Hour
        {
            get => _hour;
            set => _hour = value;
        }

        /// <summary>
        /// Gets or sets value indication time interval
        /// </summary>
        public string Interval
        {
            // Interval reads back a display label, not the stored minutes: Daily gives "At:
            // {Hour}:{Minute}", any other type gives "Interval: {_interval} min". For example,
            // Hour "07" and Minute "30" give "At: 07:30".
            get => SyncType == GTSyncCronType.Daily ? $"At: {Hour}:{Minute}" : $"Interval: {_interval} min";
            set => SetProperty(ref _interval, value);
        }

        /// <summary>
        /// Gets or sets value indication local time
        /// </summary>
        public string Local
        {
            get => _local;
            set => _local = value;
        }

        /// <summary>
        /// Gets or sets value indication time minute
        /// </summary>
        public string Minute
        {
            get => _minute;
            set => _minute = value;
        }

        /// <summary>
        /// Gets or sets value indication Ping
        /// </summary>
        public string Ping
        {
            // The literal "n/a" is wrapped without a unit, giving "( n/a )". Any other value gets
            // " ms", so "12" shows as "( 12 ms )", and a null gives "(  ms )".
            get => _ping == "n/a" ? $"( {_ping} )" : $"( {_ping} ms )";
            set => SetProperty(ref _ping, value);
        }

        /// <summary>
        /// Gets or sets value indication server time
        /// </summary>
        public string Server
        {
            get => _server;
            set => _server = value;
        }

        /// <summary>
        /// Gets or sets value indication sync method
        /// </summary>
        public string SyncMethod
        {
            get => _syncMethod;
            set => _syncMethod = value;
        }

        /// <summary>
        /// Gets or sets value indication time synchronization type
        /// </summary>
        public GTSyncCronType SyncType
        {
            get => _syncType;
            set => _syncType = value;
        }

        /// <summary>
        /// Gets or sets value indication time zone
        /// </summary>
        public string TimeZone
        {
            get => _timeZone;
            set => _timeZone = value;
        }

        /// <summary>
        /// Applies a status message. Null fields keep their previous value, so a partial message
        /// leaves the rest untouched. SyncType is a value type and is always overwritten. Hour,
        /// Minute and SyncType are set before Interval because Interval's label is built from them.
        /// </summary>
        private void UpdateInformation(object recipient, GTSyncServerInfo obj)
        {
            // Only Ping and Interval go through SetProperty. The other setters assign the field
            // directly.
            if (obj.Hour != null) Hour = obj.Hour;
            if (obj.Minute != null) Minute = obj.Minute;
            SyncType = obj.SyncType;
            if (obj.Server != null) Server = obj.Server;
            if (obj.Local != null) Local = obj.Local;
            if (obj.Ping != null) Ping = obj.Ping;
            if (obj.Interval != null) Interval = obj.Interval;
            if (obj.TimeZone != null) TimeZone = obj.TimeZone;
            if (obj.SyncMethod != null) SyncMethod = obj.SyncMethod;
        }
    }
}
