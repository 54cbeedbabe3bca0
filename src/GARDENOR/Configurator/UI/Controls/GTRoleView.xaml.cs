using System.Windows.Controls;
using GARDENOR.Messages;
using Shared.Messages.Impl;

namespace GARDENOR.Configurator.UI.Controls
{
    /// <summary>
    /// The authorization group chosen on the groups page (GTConfigGroups): its members (directory
    /// or custom groups, named users, named computers), its rights and its projects. Every part
    /// follows the group that GTAuthorizationGroupViewModel announces with GTCurrentGroupChanged.
    /// </summary>
    public partial class GTRoleView : UserControl
    {
        private readonly GTAuthMemberControl _authMembers;
        private readonly GTNamedComputerGrid _namedComputers;
        private readonly GTNamedUserGrid _namedUsers;

        public GTRoleView()
        {
            InitializeComponent();

            // No group is chosen until the first GTCurrentGroupChanged arrives.
            _authMembers = new GTAuthMemberControl(0, true);
            _namedUsers = new GTNamedUserGrid(0, true);
            _namedComputers = new GTNamedComputerGrid(0, true);
            AuthMembers.Content = _authMembers;
            NamedUsers.Content = _namedUsers;
            NamedComputers.Content = _namedComputers;

            GTMessenger.Register<GTCurrentGroupChanged>(this, OnGroupChanged);
        }

        private void OnGroupChanged(object recipient, GTCurrentGroupChanged message)
        {
            _authMembers.Fetch(message.GroupId);
            _namedUsers.Fetch(message.GroupId);
            _namedComputers.Fetch(message.GroupId);
            RightsDetail.FetchData(message.GroupId);
            ProjectRights.FetchData(message.GroupId);
        }
    }
}
