/*
 * Keeps, for one role, a list of group entries plus one blank entry for adding a group, and keeps
 * the shared user view model from Ioc filled with the members of every listed group. Fetch resets
 * both lists, loads every cached group and the role's assigned groups, then asks for the users of
 * each group. When an entry's Dto is set, it sends a changed message. The collection then either
 * adds a new blank entry or removes the old association. A reload message runs Fetch again on the
 * UI thread with the last role id.
 */
using CommunityToolkit.Mvvm.Messaging;
using GARDENOR.Auth;
using GARDENOR.Messages;
using GARDENOR.Shared.DB;
using GARDENOR.Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.Messages.Impl;
using Shared.Threading;
using Shared.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.DependencyInjection;

namespace GARDENOR.ViewModel
{
	/// <summary>
	/// will contain all groups a user has assigned
	/// </summary>
	public class GTAuthGroupEntryViewModel : ObservableCollection<GTAuthGroupViewModel>
	{
		private ObservableCollection<GTSimpleAuthGroupDto> _allGroups;
		private long _roleId;

		/// <summary>
		/// Built fresh on each read from the cached groups not yet assigned in any entry, so
		/// FetchAllGroups must have run first to set _allGroups.
		/// </summary>
		public ObservableCollection<GTSimpleAuthGroupDto> GroupList =>
			new ObservableCollection<GTSimpleAuthGroupDto>(_allGroups.Where(x => this.All(y => y.Dto?.IntId != x.IntId)));

		/// <summary>
		/// The members of the groups, which the user view model fills.
		/// </summary>
		public GTAuthUserViewModel Members => Ioc.Default.GetService<GTAuthUserViewModel>();

		public GTAuthGroupEntryViewModel()
		{
			GTMessenger.Register<GTCustomAuthGroupChangedMessage>(this, OnSelectedGroupChanged);
			GTMessenger.Register<GTReloadCustomAuthGroupsMessage>(this, ReloadGroups);
		}

		public void Fetch(long roleId)
		{
			_roleId = roleId;
			var userModel = Ioc.Default.GetService<GTAuthUserViewModel>();
			// Resetting sets the user model's role id to 0, so the LoadAllUsers calls below start
			// from an empty user list.
			userModel?.Reset();
			Clear();


			FetchAllGroups();

			IEnumerable<GTSimpleAuthGroupDto> groupEntries = GTGlobals.AuthProviderHandler.GetAuthGroups(roleId);

			// generate ui elements
			foreach (GTSimpleAuthGroupDto entry in groupEntries)
			{
				Add(new GTAuthGroupViewModel(entry, roleId));
				userModel?.LoadAllUsers(roleId, entry.GroupName, entry.IntId);
			}

			// add an empty entry, to allow adding a new group
			Add(new GTAuthGroupViewModel(new GTSimpleAuthGroupDto(), roleId));
		}

		public void FetchAllGroups()
		{
			// Copies the cached group entities into DTOs; Locked becomes true only for
			// GTYesNo.Yes.
			var cache = GTDataBase.GetInstance().GetCache<GTShadowCustomGroupEntity>();
			var result = cache.Select(g => new GTSimpleAuthGroupDto
			{
				Comment = g.Description,
				GroupName = g.Name,
				IntId = g.IntId,
				Locked = g.Locked == GTYesNo.Yes,
				StringId = g.Id,
			}).ToList();

			_allGroups = new ObservableCollection<GTSimpleAuthGroupDto>(result);
		}

		public void OnRemove(long id)
		{
			GTAuthGroupViewModel groupModel = this.FirstOrDefault(x => x.Dto?.IntId == id);
			if (groupModel == null) return;

			GTGlobals.AuthProviderHandler.RemoveAuthGroupFromRole(id, groupModel.RoleId);

			// Rebuilds the entries and the user list from scratch instead of removing the single
			// entry and its users.
			Fetch(groupModel.RoleId);
		}

		private void OnSelectedGroupChanged(object recipient, GTCustomAuthGroupChangedMessage message)
		{
			if (message == null) return;

			// An old id of 0 means a blank entry just got a group. The message is sent before the
			// new value is stored, so the sender still counts as blank here. If it is the only
			// blank, the count is 1 and a new blank is added; if another blank exists, the count
			// is 2 and nothing is added.
			if (message.OldGroupId == 0)
			{
				if (this.Count(x => (x.Dto == null || x.Dto?.IntId == 0) && x.RoleId == message.RoleId) > 1) return;
				Add(new GTAuthGroupViewModel(new GTSimpleAuthGroupDto(), message.RoleId));
			}
			else
			{
				GTGlobals.AuthProviderHandler.RemoveAuthGroupAssoc(message.OldGroupId, message.RoleId);
			}
		}

		[Dispatched]
		private void ReloadGroups(object recipient, GTReloadCustomAuthGroupsMessage message) => GTDispatcherHelper.InvokeOnUI(() =>
		{
			Fetch(_roleId);
		});
	}

	/// <summary>
	/// represents the ui-element for a user assigned group
	/// </summary>
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public partial class GTAuthGroupViewModel : GTBindableBaseNoValidation
	{
		private readonly bool _init;
		private GTSimpleAuthGroupDto _dto;

		public GTAuthGroupViewModel(GTSimpleAuthGroupDto dto, long roleId)
		{
			RoleId = roleId;
			_dto = dto;
			_init = true;
		}

		public GTSimpleAuthGroupDto Dto
		{
			get => _dto;
			set
			{
				if (_init)
				{
					// Sent before SetProperty, so the message carries the previous group id, which
					// is 0 for a blank entry.
					GTMessenger.Send(new GTCustomAuthGroupChangedMessage(_dto?.IntId ?? 0, RoleId));

					// select all users within this group
					var userViewModel = Ioc.Default.GetService<GTAuthUserViewModel>();
					// Users keep the old group's name only when a real group is replaced or
					// cleared; a blank entry has nothing to strip.
					if (value == null || _dto != null && _dto.IntId != 0)
					{
						userViewModel?.RemoveOldGroupName(RoleId, _dto?.GroupName);
					}

					userViewModel?.LoadAllUsers(RoleId, value?.GroupName, value?.IntId ?? 0);
				}

				SetProperty(ref _dto, value, nameof(Dto));
				OnPropertyChanged(nameof(Dto));
			}
		}
		public long RoleId { get; set; }

		internal void SaveGroup()
		{
			if (!_init) return;
			// Assigning the returned DTO goes through the Dto setter, so it also sends the changed
			// message and reloads that group's users.
			var dto = GTGlobals.AuthProviderHandler.SaveAuthGroup(Dto, RoleId);
			if (dto != null)
				Dto = dto;
		}
	}
}
