/*
 * A bindable record pairing a user with a key, holding a display name, comment, sort position and
 * active flag. Its setters raise property-change notifications. ChangeSetting reacts only to
 * Active, adding or removing the record from a project or a group in the database depending on
 * Type. Equality and hashing depend on KeyId alone.
 */
using PostSharp.Patterns.Model;
using System;
using System.Data.SQLite;

using Shared.DB.Enums;
using Shared.ViewModel;
using Shared.Extensions;
using CreoApp.Database;

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTPsfKeyUsageDto : GTBindableBaseNoValidation, IEquatable<GTPsfKeyUsageDto>
    {
        private bool _active;
        private string _comment;
        private string _displayName;
        private string _psfKey;
        private int _sortPos;

        public GTPsfKeyUsageDto(long userId, long keyId, string displayName, string comment, string psfKey, int sortPos, bool active, GTAccessGroupType type)
        {
            UserId = userId;
            KeyId = keyId;
            _displayName = displayName;
            _comment = comment;
            _psfKey = psfKey;
            _sortPos = sortPos;
            _active = active;
            Type = type;
        }

        public bool Active { get => _active; set { _active = value; OnPropertyChanged(nameof(Active)); } }
        public string Comment { get => _comment; set { _comment = value; OnPropertyChanged(nameof(Comment)); } }
        public string DisplayName { get => _displayName; set { _displayName = value; OnPropertyChanged(nameof(DisplayName)); } }
        public long KeyId { get; }
        public string PsfKey { get => _psfKey; set { _psfKey = value; OnPropertyChanged(nameof(PsfKey)); } }
        public int SortPos { get => _sortPos; set { _sortPos = value; OnPropertyChanged(nameof(SortPos)); } }
        public GTAccessGroupType Type { get; }
        /// <summary>
        /// Appends the comment when it is not empty per IsEmpty; for example, display name "Key A"
        /// and comment "note" give "Key A - note".
        /// </summary>
        public string UserDisplayName => _comment.IsEmpty() ? _displayName : _displayName + " - " + _comment;
        public long UserId { get; }

        #region IEquatable

        public bool Equals(GTPsfKeyUsageDto other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Only KeyId is compared, so two instances for different users but the same key are
            // equal.
            return this.KeyId == other.KeyId;
        }

        #endregion

        #region base override

        protected override void ChangeSetting(string propertyName)
        {
            // Changes to any other property are ignored here, so Comment, DisplayName, PsfKey and
            // SortPos are not written by this method.
            if (!string.Equals(propertyName, nameof(Active))) return;
            // A Project type goes to the project methods; every other type goes to the group
            // methods.
            if (this.Type == GTAccessGroupType.Project) this.AddToProject();
            else this.AddToGroup();
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match, so a derived instance never equals a base instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((GTPsfKeyUsageDto)obj);
        }

        public override int GetHashCode()
        {
            // Derived from KeyId only, so equal instances hash alike.
            return unchecked(-868091319 + KeyId.GetHashCode());
        }

        #endregion

        #region private methods

        private void AddToGroup()
        {
            // True adds and false removes, each through a new database object.
            if (Active) new GTCreoDatabase().AddPsfToGroup(this);
            else new GTCreoDatabase().RemovePsfFromGroup(this);
        }

        private void AddToProject()
        {
            if (Active) new GTCreoDatabase().AddPsfToProject(this);
            else new GTCreoDatabase().RemovePsfFromProject(this);
        }

        #endregion
    }
}
