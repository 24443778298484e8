using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Grids.Helpers;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Users
{
    /// <summary>
    /// The users the wizard adds: Add makes a new user, Delete takes the chosen one out, and the chosen user's
    /// group is picked among the groups of the data set and of the server. Every user needs a login no other user
    /// has, and a password. Saving puts the users, and their memberships, into the wizard's data set.
    /// </summary>
    [View(typeof(UserDetailPageView))]
    public class UserDetailPageViewModel : WizardRowsPageViewModel<UserTableItem, User>
    {
        private readonly List<Relation> _memberships = new List<Relation>();

        public UserDetailPageViewModel(UserWizardViewModel wizard) : base(new UserTableViewModel(wizard.Users), x => new UserTableItem(x))
        {
            Wizard = wizard;
            UserTable.CurrentChanged += (s, e) => Update();
            AddValidationRule(() => this, x => x.Wizard.Users.All(user => !IsLoginMissingOrTaken(user)),
                x => Resources.UserDetailPageViewModel_LoginName_Error);
            AddValidationRule(() => this, x => x.Wizard.Users.All(user => !string.IsNullOrEmpty(user.Password)),
                x => Resources.UserDetailPageViewModel_Password_Error);

            GroupEntries.Add(new LookupEntry<int>(0, Resources.None));
            GroupEntries.AddRange(Wizard.DataSet.UserGroups.Select(x => x.CsObject)
                .Concat(Globals.CurrentSession.DataReader.GetData<UserGroup>().Values.Where(x => !Wizard.DataSet.UserGroups.Any(row => row.CsObject.Id == x.Id)))
                .OrderBy(x => x.Title, StringComparer.CurrentCultureIgnoreCase)
                .Select(x => new LookupEntry<int>(x.Id, x.Title)));
        }

        public UserWizardViewModel Wizard { get; }

        public UserTableViewModel UserTable => (UserTableViewModel)Rows;

        /// <summary>
        /// The groups a user may join: none, those of the data set and those of the server.
        /// </summary>
        public List<LookupEntry<int>> GroupEntries { get; } = new List<LookupEntry<int>>();

        /// <summary>
        /// The group of the chosen user.
        /// </summary>
        public int GroupId
        {
            get => UserTable.Current?.GroupId ?? 0;
            set
            {
                if (UserTable.Current != null)
                {
                    UserTable.Current.GroupId = value;
                }
            }
        }

        public override void Save()
        {
            foreach (var relation in _memberships)
            {
                Wizard.DataSet.EntitySet[typeof(Relation)].RemoveObject(relation.Id);
            }

            _memberships.Clear();
            var rows = Wizard.DataSet.Users;
            foreach (var row in rows.Where(x => x.CsObject.IsNew() && !Wizard.Users.Any(user => user.User == x.CsObject)).ToList())
            {
                rows.Remove(row);
            }

            foreach (var user in Wizard.Users)
            {
                if (!rows.Any(x => x.CsObject == user.User))
                {
                    rows.Add(new CsObjectRow<User>(user.User));
                }

                if (user.GroupId != 0)
                {
                    var relation = new Relation { Id = Globals.CurrentSession.IdGenerator.GetNextId(), ParentId = user.GroupId, ChildId = user.User.Id };
                    Wizard.DataSet.EntitySet.Add(relation);
                    _memberships.Add(relation);
                }
            }

            base.Save();
        }

        private bool IsLoginMissingOrTaken(UserTableItem item)
        {
            var login = item.LoginName?.Trim();
            return string.IsNullOrEmpty(login)
                || Wizard.Users.Any(x => x != item && string.Equals(x.LoginName?.Trim(), login, StringComparison.CurrentCultureIgnoreCase))
                || Wizard.DataSet.Users.Any(x => x.CsObject != item.User && string.Equals(x.CsObject.LoginName?.Trim(), login, StringComparison.CurrentCultureIgnoreCase));
        }
    }

    /// <summary>
    /// Page view of <see cref="UserDetailPageViewModel"/>: the users with their logins, names and passwords, and
    /// below them the group of the chosen user.
    /// </summary>
    public class UserDetailPageView : WizardRowsPageView
    {
        private readonly GarvanexLookupEditBox2 _group = new GarvanexLookupEditBox2 { Dock = DockStyle.Bottom, Name = "_group", Caption = Resources.UserDetailPageView_GroupColumn };

        public UserDetailPageView()
        {
            GridViewBinder
                .AddColumn(c => c.NewColumn(GridColumnType.TextEditor, Resources.UserDetailPageView_LoginNameColumn, 150, (UserTableItem x) => x.LoginName))
                .AddColumn(c => c.NewColumn(GridColumnType.TextEditor, Resources.UserDetailPageView_FullNameColumn, 200, (UserTableItem x) => x.FullName))
                .AddColumn(c => c.NewColumn(GridColumnType.TextEditor, Resources.UserDetailPageView_PasswordColumn, 150, (UserTableItem x) => x.Password));
            _group.LookUpEdit.Properties.DefaultUi();
            _group.LookUpEdit.Properties.FormatForLookupEntry();
            Controls.Add(_group);
        }

        protected override void BindViewModel()
        {
            base.BindViewModel();
            var model = (UserDetailPageViewModel)ViewModel;
            _group.LookUpEdit.Properties.DataSource = model.GroupEntries;
            ControlBindings.AddBinding(_group.LookUpEdit, x => x.EditValue, model, x => x.GroupId);
        }
    }
}
