/*
 * Holds one access group's id, locked flag, comment and group name as a bindable object whose
 * property changes are reported through the PostSharp NotifyPropertyChanged aspect. Two instances
 * count as equal when their IntId values match, and the hash code follows the same rule, so the
 * object can be used in sets and dictionaries by id.
 */
using PostSharp.Patterns.Model;
using Shared.Extensions;

namespace GARDENOR.Shared.DB.DTO
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTTblAccessGroupDto : global::Shared.ViewModel.GTBindableBaseNoValidation
    {
        private bool blnLocked;
        private long intId;
        private string intId_CtrlComment;
        private string intId_CtrlLangTxtGroupName;
        public bool BlnLocked { get => blnLocked; set => blnLocked = value; }
        public long IntId { get => intId; set => intId = value; }
        public string TxtComment { get => intId_CtrlComment; set => intId_CtrlComment = value; }
        public string TxtGroupName { get => intId_CtrlLangTxtGroupName; set => intId_CtrlLangTxtGroupName = value; }
        protected override void ChangeSetting(string propertyName)
        {
            if (TxtGroupName.IsEmpty())
            {
            }
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (this == obj)
                return true;
            else
            {
                GTTblAccessGroupDto other = obj as GTTblAccessGroupDto;
                // The as cast yields null for any other type, which returns false; for example,
                // two unsaved groups that both have IntId 0 are treated as equal.
                return other != null && other.IntId == IntId;
            }
        }
        public override int GetHashCode()
        {
            // The hash depends only on IntId to stay consistent with Equals, so IntId must not
            // change while the object sits in a hashed collection.
            return IntId.GetHashCode();
        }
        private static bool SetFromEmpty<O>(O oldValue)
        {
            if (oldValue == null)
            {
                return true;
            }
            else
            {
                try
                {
                    long oldValueNormal = long.Parse(oldValue.ToString());
                    return oldValueNormal == 0;
                }
                catch
                {
                    return false;
                }

            };
        }
    }
}
