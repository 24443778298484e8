using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    /// <summary>
    /// The organization wizard's page: the table of the organizations of the wizard's data set beside the editor of
    /// the chosen one, or of a new one when none is chosen. Applying a new organization adds it to the data set; the
    /// table's delete takes organizations out of it.
    /// </summary>
    [View(typeof(OrganizationDetailPageView))]
    public class OrganizationDetailPageViewModel : PageViewModel
    {
        public OrganizationDetailPageViewModel(OrganizationWizardViewModel wizard)
        {
            Wizard = wizard;
            TableViewModel = new OrganizationTableViewModel(wizard.Organizations);
            EditorViewModel = new OrganizationEditorViewModel();
            EditorViewModel.NewItem += (s, e) => e.Item = new OrganizationTableItem(new Organization
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                FolderId = Globals.CurrentSession.DefaultFolderId,
            }) { IsNew = true };
            EditorViewModel.Saved += EditorViewModel_Saved;
            // Cancelling reads the row again, which drops what was typed.
            EditorViewModel.Cancelled += (s, e) => EditorViewModel.TableItem = e.Item;
            TableViewModel.CurrentChanged += (s, e) => EditorViewModel.TableItem = TableViewModel.Current;
            TableViewModel.Deleted += TableViewModel_Deleted;
            CreateCommand = new HardCommand(() =>
            {
                TableViewModel.Current = null;
                EditorViewModel.TableItem = null;
            });
            EditorViewModel.TableItem = null;
        }

        public OrganizationWizardViewModel Wizard { get; }

        public OrganizationTableViewModel TableViewModel { get; }

        public OrganizationEditorViewModel EditorViewModel { get; }

        /// <summary>
        /// Starts a new organization in the editor.
        /// </summary>
        public ICommand CreateCommand { get; }

        private void EditorViewModel_Saved(object sender, OrganizationEditorViewModel.EditItemEventArgs e)
        {
            if (!e.Item.IsNew)
            {
                return;
            }

            e.Item.IsNew = false;
            Wizard.Organizations.Add(e.Item);
            TableViewModel.Current = e.Item;
        }

        private void TableViewModel_Deleted(object sender, DeleteEventArgs e)
        {
            foreach (OrganizationTableItem item in e.Items)
            {
                Wizard.Organizations.Remove(item);
            }

            if (!Wizard.Organizations.Contains(TableViewModel.Current))
            {
                CreateCommand.Execute(null);
            }
        }
    }
}
