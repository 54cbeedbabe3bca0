/*
 * Holds one group's name, comment, lock flag, system environment id, id, type and unit type, and
 * writes them back to the database through the single GTDataBase instance. ChangeSetting is routed
 * to Save, which picks the user, computer or unit group store by Type. Save then sends
 * GTConfigGroupChangedMessage. The _doNotSave flag is shared by Copy, OnDelete and Save: while it
 * is set, Save returns at once. OnDelete removes the stored group, then resets the fields to
 * defaults.
 */
using System;
using PostSharp.Patterns.Contracts;
using PostSharp.Patterns.Model;
using System.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using GARDENOR.Shared.ViewModel.Group;
using Shared.DB.DTO;
using Shared.DB.Model;
using Shared.Enums.ELROTRA;
using Shared.Messages;
using Shared.Messages.Impl;
using Shared.ViewModel;

namespace GARDENOR.Shared.DB.DTO
{
	[NotifyPropertyChanged(ExcludeExplicitProperties = true)]
	public class GTSimpleGroupDto : GTBindableBaseNoValidation
	{
		/// <summary>
		/// While true, Save writes nothing; Copy and OnDelete set it around their own field
		/// changes.
		/// </summary>
		private bool _doNotSave;

		/// <summary>
		/// Nullable so that a missing value can read back as environment 1 through SystemEnvId.
		/// </summary>
		private long? _systemEnvId;

		public GTSimpleGroupDto(string name, string comment, GTYesNo? locked, long? systemEnvId, long id, GTGroupType type, string unitTyp)
		{
			_name = name;
			_comment = comment;
			// Only GTYesNo.Yes gives true; both null and No give an unlocked group.
			_locked = locked == GTYesNo.Yes;
			_systemEnvId = systemEnvId;
			_id = id;
			_type = type;
			_xmlUnitTyp = unitTyp;
		}

		private string _comment;
		public string Comment
		{
			get => _comment;
			set => _comment = value;
		}

		private long _id;
		public long Id
		{
			get => _id;
			set => _id = value;
		}

		private bool _locked;
		public bool Locked
		{
			get => _locked;
			set => _locked = value;
		}

		private string _name;
		public string Name
		{
			get => _name;
			set => _name = value;
		}

		public long SystemEnvId
		{
			// A null backing value reads as 1, the same value that SetToDefault assigns.
			get => _systemEnvId ?? 1;
			set => SetProperty(ref _systemEnvId, value);
		}

		private GTGroupType _type;

		public GTGroupType Type
		{
			get => _type;
			set => _type = value;
		}

		private string _xmlUnitTyp;

		public string UnitTyp
		{
			get => _xmlUnitTyp;
			set => _xmlUnitTyp = value;
		}

		protected override void ChangeSetting(string propertyName)
		{
			this.Save(null, null);
		}

		/// <summary>
		/// With a null source, the fields are reset and only the type comes from t. UnitTyp keeps
		/// its old value, because SetToDefault does not touch it.
		/// </summary>
		public void Copy(GTSimpleGroupDto g, GTGroupType t)
		{
			this._doNotSave = true;

			if (g == null)
			{
				this.SetToDefault();
				this.Type = t;
			}
			else
			{
				this.Name = g.Name;
				this.Comment = g.Comment;
				this.Locked = g.Locked;
				this.SystemEnvId = g.SystemEnvId;
				this.Id = g.Id;
				this.Type = g.Type;
				this.UnitTyp = g.UnitTyp;
			}
			this._doNotSave = false;
        }

		internal void OnDelete()
		{
			// If the save guard is already set, no database delete is made, but the fields are
			// still reset and the guard is cleared.
			if (!_doNotSave)
			{
				_doNotSave = true;

				switch (this.Type)
				{
					case GTGroupType.User:
						GTDataBase.GetInstance().DeleteUserGroup(this.Id);
						break;
					case GTGroupType.Computer:
						GTDataBase.GetInstance().DeleteComputerGroup(this.Id);
						break;
					// No row is deleted for an LDAP group, yet the code after the switch still
					// resets its fields.
					case GTGroupType.Ldap:
						break;
					// For any other type nothing is deleted and the method leaves early, so the
					// fields keep their values; the save guard is released before leaving.
					default:
						_doNotSave = false;
						return;
				}
			}
			this.SetToDefault();
			this._doNotSave = false;
		}

		private void Save(object sender, PropertyChangedEventArgs e)
		{
			if (_doNotSave)
			{
				return;
			}

			switch (this.Type)
			{
				case GTGroupType.User:
					GTUserGroupEntity nEntity = GTDataBase.GetInstance().GetUserGroup(this.Id);

					// Turns the bool back into GTYesNo: true stores Yes and false stores No.
					nEntity.BlnLocked = this.Locked ? GTYesNo.Yes : GTYesNo.No ;
					nEntity.IntSystemEnvId = this.SystemEnvId;
					nEntity.TxtComment = this.Comment;
					nEntity.TxtUserGroupName = this.Name;

					GTDataBase.GetInstance().SaveUserGroup(nEntity);

					// The user group view model is updated only when one is registered with the
					// container.
					Ioc.Default.GetService<GTConfigUserGroupViewModel>()?.UpdateWithoutFetch(nEntity);
					break;
				case GTGroupType.Computer:
                    GTComputerGroupEntity nUEntity = GTDataBase.GetInstance().GetComputerGroup(this.Id);

                    nUEntity.BlnLocked = this.Locked ? GTYesNo.Yes : GTYesNo.No;
                    nUEntity.IntSystemEnvId = this.SystemEnvId;
                    nUEntity.TxtComment = this.Comment;
                    nUEntity.TxtComputerGroupName = this.Name;

                    GTDataBase.GetInstance().SaveComputerGroup(nUEntity);

                    Ioc.Default.GetService<GTConfigComputerGroupViewModel>()?.UpdateWithoutFetch(nUEntity);
                    break;
				case GTGroupType.Unit:

                    // Unit groups store the unit type but not the system environment id.
                    GTUnitDto nDdEntity = GTDataBase.GetInstance().GetUnitGroup(this.Id);

                    nDdEntity.BlnLocked = this.Locked ? GTYesNo.Yes : GTYesNo.No;
                    nDdEntity.TxtComment = this.Comment;
                    nDdEntity.TxtUnitName = this.Name;
                    nDdEntity.UnitTyp = this.UnitTyp;

                    GTDataBase.GetInstance().SaveUnitGroup(nDdEntity);
                    break;

                case GTGroupType.Ldap:
                    break;
            }
            // Sent after every unguarded save, including for LDAP groups, which write nothing.
            GTMessenger.Send<GTConfigGroupChangedMessage>();
			
        }

		/// <summary>
		/// Leaves UnitTyp unchanged. Type falls back to User.
		/// </summary>
		private void SetToDefault()
		{
			this.Name = "";
			this.Comment = "";
			this.Locked = false;
			this.SystemEnvId = 1;
			this.Id = 0;
			this.Type = GTGroupType.User;
        }
    }
}
