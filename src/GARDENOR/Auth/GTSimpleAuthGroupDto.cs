/*
 * Holds five plain values for a group (comment, name, numeric and string ids, a locked flag) as a
 * bindable object. Each setter only stores its value; change notification comes from the PostSharp
 * aspect on the class.
 */
using PostSharp.Patterns.Model;
using Shared.ViewModel;

namespace GARDENOR.Auth
{
    /// <summary>
    /// PostSharp weaves PropertyChanged raising into these setters at build time, so keep them as
    /// plain auto-style assignments.
    /// </summary>
    [NotifyPropertyChanged]
    public class GTSimpleAuthGroupDto : GTBindableBaseNoValidation
    {
        string _Comment;
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                this._Comment = value;
            }
        }
        string _GroupName;
        public string GroupName
        {
            get
            {
                return this._GroupName;
            }
            set
            {
                this._GroupName = value;
            }
        }

        /// <summary>
        /// IntId and StringId are set independently; nothing here keeps them consistent.
        /// </summary>
        long _IntId;
        public long IntId
        {
            get
            {
                return this._IntId;
            }
            set
            {
                this._IntId = value;
            }
        }

        /// <summary>
        /// Defaults to false, so a new instance starts unlocked.
        /// </summary>
        bool _Locked;
        public bool Locked
        {
            get
            {
                return this._Locked;
            }
            set
            {
                this._Locked = value;
            }
        }

        string _StringId;
        public string StringId
        {
            get
            {
                return this._StringId;
            }
            set
            {
                this._StringId = value;
            }
        }
    }
}
