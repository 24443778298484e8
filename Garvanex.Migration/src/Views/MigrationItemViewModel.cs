using System.Linq;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// One row of the import review: a migration, shown by its texts.
    /// </summary>
    public class MigrationItemViewModel : PropertyChangedNotifier
    {
        private readonly MigrationViewModel _owner;

        public MigrationItemViewModel(MigrationViewModel owner, IMigration migration)
        {
            _owner = owner;
            Migration = migration;
        }

        public IMigration Migration { get; }

        public bool IsSelected
        {
            get { return Migration.IsSelected; }
            set
            {
                if (Migration.IsSelected == value)
                {
                    return;
                }

                Migration.IsSelected = value;
                _owner.Refresh();
            }
        }

        public string Kind => Migration.CSObjectType.GetTableName();

        public string Source => Migration.GetSourceText();

        public string Action => Migration.MigrationAction.ToString();

        public string Target => Migration.GetTargetText();

        /// <summary>
        /// Why the migration cannot go as it is, empty when it can.
        /// </summary>
        public string Problem => (Migration as MigrationBase)?.ValidationErrors.Select(x => x.Message).FirstOrDefault() ?? string.Empty;

        /// <summary>
        /// Tells the view that the texts may have changed.
        /// </summary>
        public void Refresh()
        {
            RaisePropertyChanged(string.Empty);
        }
    }
}
