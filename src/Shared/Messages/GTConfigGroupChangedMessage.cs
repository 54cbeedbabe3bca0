/*
 * Carries a group and its access group type, both fixed when built and unchangeable after.
 */
using Shared.DB.Enums;
using Shared.ViewModel;

namespace Shared.Messages
{
    /// <summary>
    /// A group has been created or chosen.
    /// </summary>
    public class GTConfigGroupChangedMessage
    {
        /// <summary>
        /// Here NewGroup stays null and GroupType keeps its enum default.
        /// </summary>
        public GTConfigGroupChangedMessage()
        {
        }

        public GTConfigGroupChangedMessage(GTConfigGroup newGroup, GTAccessGroupType groupType)
        {
            NewGroup = newGroup;
            GroupType = groupType;
        }

        public GTConfigGroup NewGroup { get; }

        public GTAccessGroupType GroupType { get; }
    }
}
