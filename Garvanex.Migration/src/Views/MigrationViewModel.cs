using System;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// The import review: the planned migrations and a summary per kind; runs the import.
    /// </summary>
    public class MigrationViewModel : PropertyChangedNotifier
    {
        private string _messages;

        public MigrationViewModel(MigrationContext context)
        {
            Context = context;
            Items = new BindingList<MigrationItemViewModel>(context.MigrationData.GetMigrations()
                .Where(x => x.IsVisible)
                .Select(x => new MigrationItemViewModel(this, x))
                .ToList());
            Refresh();
        }

        public MigrationContext Context { get; }

        public BindingList<MigrationItemViewModel> Items { get; }

        /// <summary>
        /// What the import does, one line per kind.
        /// </summary>
        public string Messages
        {
            get { return _messages; }
            private set { SetProperty(ref _messages, value); }
        }

        /// <summary>
        /// The selected migrations that cannot go as they are.
        /// </summary>
        public string GetProblems()
        {
            return string.Join(Environment.NewLine, Items.Where(x => x.IsSelected && !x.Migration.IsValid).Select(x => x.Source + ": " + x.Problem));
        }

        /// <summary>
        /// Sends the selected migrations; afterwards the server data is read again, so the
        /// targets show what the server now holds. Returns false when the server refused.
        /// </summary>
        public bool Migrate()
        {
            if (!Context.MigrationManager.Migrate2())
            {
                return false;
            }

            Context.MigrationManager.FillServerData();
            Context.MigrationManager.RefreshTargets();
            Refresh();
            return true;
        }

        /// <summary>
        /// Checks every migration again (a selection may make another one valid or not) and
        /// updates the rows and the summary.
        /// </summary>
        public void Refresh()
        {
            foreach (var migration in Context.MigrationData.GetMigrations())
            {
                migration.Validate();
            }

            foreach (var item in Items)
            {
                item.Refresh();
            }

            Messages = string.Join(Environment.NewLine, Context.MigrationManager.GetMessages());
        }
    }
}
