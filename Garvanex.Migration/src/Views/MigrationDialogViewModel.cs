using Garvanex.Infrastructure.Bindings;
using Garvanex.Migration.Properties;

namespace Garvanex.Migration.Views
{
    /// <summary>
    /// The import review as a dialog: accepting it runs the import, and the dialog closes only
    /// when the server took it.
    /// </summary>
    public class MigrationDialogViewModel : DialogViewModel
    {
        public MigrationDialogViewModel(MigrationViewModel migrationViewModel)
        {
            MigrationViewModel = migrationViewModel;
            Caption = Resources.MigrationDialogViewModel_Caption;
        }

        public MigrationViewModel MigrationViewModel { get; }

        /// <summary>
        /// Runs the import and closes the dialog; with selected migrations that cannot go, or when
        /// the server refuses, it tells the user and stays open.
        /// </summary>
        public bool Apply()
        {
            var problems = MigrationViewModel.GetProblems();
            if (problems.Length > 0)
            {
                DialogUtils.ShowWarning(Resources.MigrationDialogViewModel_Problems, problems);
                return false;
            }

            if (!MigrationViewModel.Migrate())
            {
                DialogUtils.ShowError(Resources.MigrationDialogViewModel_Failed);
                return false;
            }

            return Close(true);
        }
    }
}
