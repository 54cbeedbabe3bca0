/*
 * Holds one server entry of a sync-server grouping, with group, ordering and path data; the
 * display name falls back to the server name, and satellite is the inverse of main.
 */
using Shared.Extensions;

namespace Shared.DB.DTO
{
    public class GTSyncServerAggregationDto
    {
        private string _displayName;
        public string DisplayName
        {
            // When IsEmpty reports the stored name as empty, TxtServername is returned instead.
            get => _displayName.IsEmpty() ? this.TxtServername : _displayName;
            set => this._displayName = value;
        }
        public long GroupId { get; set; }
        public long IntId { get; set; }
        public bool IsMain { get; set; }
        public bool IsSatellite => !IsMain;

        public int Position { get; set; }
        public string TxtPathDisplay { get; set; }
        public string TxtServername { get; set; }
    }
}
