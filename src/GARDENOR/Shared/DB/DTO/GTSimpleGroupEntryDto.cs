/*
 * Holds one user, all-users or computer entry for data binding: its name, aliases, flags, group
 * and image. Setting Name or any alias recomputes DisplayName. The string indexer and
 * ChangeSetting both validate Name against the database singleton and differ in when they apply
 * the duplicate check. A text-box command fills Name or Alias from the current login or machine
 * name. UpdateUser resolves the entry's folder on the main sync server, or the local user folder,
 * and picks a profile image there.
 */
using Shared.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Shared.DB.DTO;
using Shared.Enums.ELROTRA;
using Shared.Extensions;
using Shared.i18n;
using Shared.Util;

namespace GARDENOR.Shared.DB.DTO
{
    [PostSharp.Patterns.Model.NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public class GTSimpleGroupEntryDto : GTBindableBase
    {
        public GTSimpleGroupEntryDto(string name, GTGroupType type, long id)
        {
            // The field is set directly, so no change notification is raised during construction;
            // CalcDisplayName then derives DisplayName from the name alone.
            _name = name;
            Type = type;
            Id = id;
            CalcDisplayName();
        }

        /// <summary>
        /// The base constructor has already computed DisplayName before the aliases are known, so
        /// the aliases are assigned to fields and DisplayName is computed again at the end.
        /// </summary>
        public GTSimpleGroupEntryDto(string name, string alias, string aliasShort, string aliasLong, string comment, string email, bool locked, bool isGardenorAdmin, GTGroupType type, long id, long groupId = -1, string groupName = "")
            : this(name, type, id)
        {
            _alias = alias;
            _aliasShort = aliasShort;
            _aliasLong = aliasLong;
            Comment = comment;
            Email = email;
            Locked = locked;
            IsGardenorAdmin = isGardenorAdmin;
            GroupId = groupId;
            GroupName = groupName;
            CalcDisplayName();
        }

        public string Alias
        {
            get { return _alias; }
            set
            {
                SetProperty(ref _alias, value, "Alias");
                CalcDisplayName();
            }
        }

        public String AliasLong
        {
            get { return _aliasLong; }
            set
            {
                SetProperty(ref _aliasLong, value, "AliasLong");
                CalcDisplayName();
            }
        }

        private string _alias;
        private string _aliasLong;

        public String AliasShort
        {
            get { return _aliasShort; }
            set
            {
                SetProperty(ref _aliasShort, value, "AliasShort");
                CalcDisplayName();
            }
        }

        /// <summary>
        /// Derived value: any direct assignment is overwritten the next time Name or an alias
        /// setter runs.
        /// </summary>
        public string DisplayName { get; set; }

        public String Email { get; set; }

        private string _aliasShort;
        private string _name;

        public override string Error
        {
            get
            {
                return String.Empty;
            }
        }

        public long GroupId { get; set; }

        public string GroupName { get; set; }

        public long Id { get; set; }
        public bool IsGardenorAdmin { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Only "Name" is validated. A null result means no error, and any other column name
        /// returns null.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        {
                            // An empty name is not always an error here; CheckName decides whether
                            // the row counts as filled in.
                            if (Name.IsEmpty())
                            {
                                return CheckName();
                            }

                            // Id is passed along with Name to the existence checks. Types other
                            // than the three listed fall through and return null.
                            switch (Type)
                            {
                                case GTGroupType.AllUsers:
                                case GTGroupType.User:
                                    {
                                        return GTDataBase.GetInstance().UsernameExists(Id, Name) ? GTLangUtil.GetTranslation("Validation_User_Already_Exists") : null;
                                    }

                                case GTGroupType.Computer:
                                    {
                                        return GTDataBase.GetInstance().ComputerNameExists(Id, Name) ? GTLangUtil.GetTranslation("Validation_Cmp_Already_Exists") : null;
                                    }
                            }

                            break;
                        }
                }

                return null;
            }
        }

        public bool Locked { get; set; }
        public string Name
        {
            get { 
                return _name;
            }
            set
            {
                SetProperty(ref _name, value, "Name");
                CalcDisplayName();
            }
        }
        public string ServerUserDir { get; set; }

        /// <summary>
        /// For users, the parameter "Alias" fills Alias with the login name, and any other string
        /// fills Name. Computers always fill Name with the machine name, whatever the parameter. A
        /// non-string parameter does nothing.
        /// </summary>
        private void CalcAdString(object x)
        {
            var parameter = x as string;

            if (parameter == null)
            {
                return;
            }

            switch (Type)
            {
                case GTGroupType.AllUsers:
                case GTGroupType.User:
                    {
                        if (parameter == "Alias")
                        {
                            Alias = GTAppUtil.GetUserName();
                            return;
                        }

                        Name = GTAppUtil.GetUserName();
                        break;
                    }

                case GTGroupType.Computer:
                    {
                        Name = Environment.MachineName;
                        break;
                    }
            }
        }

        public string Comment { get; set; }

        private ICommand _textBoxButtonCmdWithParameter;
        public ICommand TextBoxButtonCmdWithParameter
        {
            get
            {
                // Created lazily once and cached; it can always execute.
                return _textBoxButtonCmdWithParameter ?? (_textBoxButtonCmdWithParameter = new GTSimpleCommand { CanExecuteDelegate = x => true, ExecuteDelegate = CalcAdString });
            }
        }

        public GTGroupType Type { get; set; }

        public ObservableCollection<GTUserRightGroupDto> UserGroupsViewModel { get; set; }

        public string UserImage { get; set; }

        /// <summary>
        /// Unlike the indexer, this runs the duplicate check only for new entries (Id 0), so an
        /// existing entry stays valid when its name matches another. It also treats every empty
        /// name as invalid, including a blank new row.
        /// </summary>
        protected override void ChangeSetting(string propertyName)
        {
            // The comparison is case-sensitive and matches only the lowercase "isValid".
            if (propertyName == "isValid")
            {
                return;
            }

            if (Name.IsEmpty())
            {
                IsValid = false;
                return;
            }

            switch (Type)
            {
                case GTGroupType.AllUsers:
                case GTGroupType.User:
                    {
                        if (Id == 0 && GTDataBase.GetInstance().UsernameExists(Id, Name))
                        {
                            IsValid = false;
                            return;
                        }

                        break;
                    }

                case GTGroupType.Computer:
                    {
                        if (Id == 0 && GTDataBase.GetInstance().ComputerNameExists(Id, Name))
                        {
                            IsValid = false;
                            return;
                        }

                        break;
                    }
            }

            IsValid = true;
        }

        /// <summary>
        /// The copy is shallow, so UserGroupsViewModel and the cached command object are shared
        /// with the original.
        /// </summary>
        public GTSimpleGroupEntryDto Clone()
        {
            GTSimpleGroupEntryDto oClone = (GTSimpleGroupEntryDto)MemberwiseClone();

            return oClone;
        }

        /// <summary>
        /// AliasLong wins, then Alias, then Name. For example, Name "jdoe" with Alias "John" and an
        /// empty AliasLong gives "John". Setting AliasLong to "John Doe" gives "John Doe".
        /// AliasShort never affects the result, even though its setter calls this method.
        /// </summary>
        private void CalcDisplayName()
        {
            string result;

            if (Alias.IsEmpty())
            {
                result = Name;
            }
            else
            {
                result = Alias;
            }

            if (AliasLong.IsEmpty())
            {
                DisplayName = result;
            }
            else
            {
                DisplayName = AliasLong;
            }
        }

        /// <summary>
        /// Called only when Name is empty. A saved entry (Id not 0) always needs a name. A new
        /// entry needs one only if any other field is filled in or it is locked. For example, Id 0
        /// with only Email set returns the required message, while a fully blank new row returns
        /// null.
        /// </summary>
        private string CheckName()
        {
            if (Id != 0)
            {
                return GTLangUtil.GetTranslation("Validation_Required");
            }

            if (Id == 0 && (!(Alias.IsEmpty() && IsGardenorAdmin == false && Comment.IsEmpty() && Email.IsEmpty()) || Locked))
            {
                return GTLangUtil.GetTranslation("Validation_Required");
            }

            return null;
        }

        /// <summary>
        /// Starts from the local user folder as a fallback.
        /// </summary>
        public void UpdateUser()
        {
            string serverPathSrc = GTAppUtil.GetUserFolder(false);

            try
            {
                // First throws if no server is marked IsMain. A null server list makes the
                // condition false, and any exception is caught below, so both cases keep the local
                // folder.
                if (GTGlobals.GetSyncServer?.First(x => x.IsMain).TxtPath != null && GTGlobals.GetSyncServer?.First(x => x.IsMain).Active == GTYesNo.Yes)
                    serverPathSrc = GTAppUtil.GetUserData(Path.Combine(GTGlobals.GetSyncServer.First(x => x.IsMain).TxtPath, GTAppUtil.GetAppSystem()));
            }
            catch
            {
                serverPathSrc = GTAppUtil.GetUserFolder(false);
            }

            // The user directory is a sibling under the parent of the resolved path. A null parent
            // yields a path relative to the current directory.
            string serverPath = GTPathUtil.GetParentDirectory(serverPathSrc) ?? String.Empty;

            string username = Name.ToLower();
            this.ServerUserDir = Path.Combine(serverPath, username);

            // The SVG is checked first but is only a fallback: a PNG, then JPG, then GIF found
            // below overwrites it. For example, with both .svg and .jpg present, UserImage ends up
            // as the .jpg path.
            if (!username.IsEmpty() && File.Exists(Path.Combine(this.ServerUserDir, username + ".svg")))
                this.UserImage = Path.Combine(this.ServerUserDir, username + ".svg");

            if (!username.IsEmpty() && File.Exists(Path.Combine(this.ServerUserDir, username + ".png")))
                this.UserImage = Path.Combine(this.ServerUserDir, username + ".png");
            else
                if (!username.IsEmpty() && File.Exists(Path.Combine(this.ServerUserDir, username + ".jpg")))
                this.UserImage = Path.Combine(this.ServerUserDir, username + ".jpg");
            else
                if (!username.IsEmpty() && File.Exists(Path.Combine(this.ServerUserDir, username + ".gif")))
                this.UserImage = Path.Combine(this.ServerUserDir, username + ".gif");

            // Replaces any existing group collection with an empty one.
            UserGroupsViewModel = new ObservableCollection<GTUserRightGroupDto>();
        }
    }
}
