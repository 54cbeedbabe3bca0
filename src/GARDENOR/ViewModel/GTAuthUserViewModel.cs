/*
 * Holds the users of one role's groups, with each row's group names joined by " | ". LoadAllUsers
 * fetches a group's users on a worker task, and FillList merges them on the UI thread. Results are
 * dropped if the role has changed in the meantime. RemoveOldGroupName removes one group name from
 * the rows and drops rows that are left with no group.
 */
using GARDENOR.Shared.DB.DTO;
using Shared.Extensions;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PostSharp.Patterns.Threading;
using Shared.Threading;
using System.Collections.Generic;

namespace GARDENOR.ViewModel
{
	public class GTAuthUserViewModel : ObservableCollection<GTSimpleGroupEntryDto>
	{
		private long _roleId;

		public void LoadAllUsers(long roleId, string groupName, long groupId)
		{
			// A new role starts an empty list; calls for the same role add to the existing rows.
			if (_roleId != roleId)
			{
				Clear();
				_roleId = roleId;
			}
			Task.Run(() => FillList(GTGlobals.AuthProviderHandler.GetAllUsersForAuthGroup(groupName, groupId), roleId, groupName));
		}

		public void RemoveOldGroupName(long roleId, string groupName)
		{
			if (_roleId != roleId) return;

			var emptyModels = new List<GTSimpleGroupEntryDto>();
			// Contains is a substring test, but only an exact, trimmed name is removed from the
			// split list. For example, "Admin | Users" minus "Users" gives "Admin".
			foreach (GTSimpleGroupEntryDto model in this.Where(x => x.GroupName.Contains(groupName)))
			{
				var groups = model.GroupName.Split('|').Select(x => x.Trim()).ToList();
				groups.Remove(groupName);
				model.GroupName = string.Join(" | ", groups);

				if (model.GroupName.IsEmpty()) emptyModels.Add(model);
			}

			// Rows are removed after the loop because the collection cannot change while it is
			// being enumerated.
			foreach (GTSimpleGroupEntryDto emptyModel in emptyModels)
			{
				Remove(emptyModel);
			}
		}

		public void Reset()
		{
			_roleId = 0;
			Clear();
		}

		[Dispatched]
		private void FillList(IEnumerable<GTSimpleGroupEntryDto> entries, long roleId, string groupName) => GTDispatcherHelper.InvokeOnUI(() =>
		{
			// Skips results that arrive after Reset or after a switch to another role.
			if (_roleId != roleId) return;

			foreach (GTSimpleGroupEntryDto entry in entries)
			{
				// First throws when no row has this name, ignoring case, and the catch then adds
				// the entry as a new row.
				try
				{
					// if there is already an entry for this user ...
					GTSimpleGroupEntryDto model = this.First(x => string.Equals(x.Name, entry.Name, System.StringComparison.OrdinalIgnoreCase));

					//... check if the currently selected group belongs to his assigned group list ...
					var groupNames = model.GroupName.Split('|').Select(x => x.Trim()).ToArray();
					if (!groupNames.Contains(groupName))
					{
						//... and if not add it
						model.GroupName += " | " + groupName;
					}

				}
				catch //... if not, simply add 
				{
					entry.GroupId = roleId;
					entry.GroupName = groupName;
					Add(entry);
				}
			}
		});

	}
}
