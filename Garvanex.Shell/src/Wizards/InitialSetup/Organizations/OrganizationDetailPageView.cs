/*
 * Places the organizations table, filling the page, beside a 320-wide editor docked on the right.
 * Binding hands each of them its part of the page view model and ties the table's create button to
 * the page's create command. Unbinding clears the bindings and then the children's view models, so
 * neither keeps the old page view model.
 */
using System.Windows.Forms;
using Garvanex.Controls.Controls;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    /// <summary>
    /// Page view of the organization wizard: the organizations table with the editor on its right.
    /// </summary>
    public class OrganizationDetailPageView : GarvanexXtraView
    {
        private readonly OrganizationTableView _table = new OrganizationTableView { Dock = DockStyle.Fill, Name = "_table" };
        private readonly OrganizationEditorView _editor = new OrganizationEditorView { Dock = DockStyle.Right, Width = 320, Name = "_editor" };

        public OrganizationDetailPageView()
        {
            Controls.Add(_table);
            Controls.Add(_editor);
        }

        /// <summary>
        /// The cast throws if a view model of another type is bound.
        /// </summary>
        private OrganizationDetailPageViewModel PageViewModel => (OrganizationDetailPageViewModel)ViewModel;

        protected override void BindViewModel()
        {
            _table.ViewModel = PageViewModel.TableViewModel;
            _editor.ViewModel = PageViewModel.EditorViewModel;
            ControlBindings.AddCommandBinding(_table.CreateButton, PageViewModel.CreateCommand);
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
            _editor.ViewModel = null;
            _table.ViewModel = null;
        }
    }
}
