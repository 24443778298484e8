/*
 * Presents an IPermissionsViewModel as two resource lists over a checked list of verbs, and passes
 * list choices and tick changes back to the model. Binding subscribes to the model's
 * ResourcesUpdated and PermissionGridItems.ListChanged events and then fills both parts. Unbinding
 * removes those handlers and drops the model, so a detached view never refills from it. One
 * _filling flag is shared by the fill methods and the control event handlers. While the view
 * rewrites its own controls, the selection and check events this raises are not written back to
 * the model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Permission page: the left list holds the other ends that share (or inherit) a permission
    /// with the edited resource, the right list the others. The verbs of the resource chosen in
    /// either list are ticked below; a verb held only through a group shows as indeterminate.
    /// </summary>
    public partial class PermissionsView : DetailView
    {
        /// <summary>
        /// The bound model. It is null before binding and after unbinding, and the selection and
        /// check handlers test for that.
        /// </summary>
        private IPermissionsViewModel _model;
        /// <summary>
        /// True while the view itself is changing list items, selections or check states. Control
        /// events raised meanwhile are ignored, not forwarded to the model.
        /// </summary>
        private bool _filling;

        public PermissionsView()
        {
            InitializeComponent();
            ViewModelType = typeof(IPermissionsViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        [Localizable(true)]
        public string LeftHeadingText
        {
            get => _leftHeading.Caption;
            set => _leftHeading.Caption = value;
        }

        [Localizable(true)]
        public string RightHeadingText
        {
            get => _rightHeading.Caption;
            set => _rightHeading.Caption = value;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // The cast throws if the bound view model does not implement IPermissionsViewModel.
            _model = (IPermissionsViewModel)ViewModel;
            _model.ResourcesUpdated += Model_ResourcesUpdated;
            _model.PermissionGridItems.ListChanged += PermissionGridItems_ListChanged;
            // The resource lists are filled before the verbs. Both fills read the model directly,
            // so it must already be assigned.
            FillResourceLists();
            FillPermissions();
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            if (_model != null)
            {
                _model.ResourcesUpdated -= Model_ResourcesUpdated;
                _model.PermissionGridItems.ListChanged -= PermissionGridItems_ListChanged;
                _model = null;
            }
        }

        private void Model_ResourcesUpdated(object sender, EventArgs e)
        {
            // Only the resource lists are rebuilt. The verb list is left as it is until
            // PermissionGridItems changes.
            FillResourceLists();
        }

        private void PermissionGridItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Any change to the grid items, even of one item, rebuilds the whole verb list.
            FillPermissions();
        }

        private void FillResourceLists()
        {
            // Clearing the lists and restoring the selection both raise SelectedIndexChanged,
            // which OnListSelection must not treat as a user choice.
            _filling = true;
            try
            {
                _leftList.BeginUpdate();
                _rightList.BeginUpdate();
                _leftList.Items.Clear();
                _rightList.Items.Clear();
                foreach (var resource in _model.Resources)
                {
                    // A row is marked direct on the left only when the resource holds the
                    // permission itself, so an inherited-only row gets the suffix. Right-hand rows
                    // are always built as direct and never show it.
                    if (_model.GetIsSelected(resource) || _model.GetIsInherited(resource))
                        _leftList.Items.Add(new ResourceRow(resource, _model.GetIsSelected(resource)));
                    else
                        _rightList.Items.Add(new ResourceRow(resource, true));
                }

                // The chosen resource stays chosen in whichever list it now is.
                SelectRow(_leftList, _model.SelectedResource);
                // Both lists are searched. In the list that lacks the resource, SelectRow sets
                // SelectedItem to null, which clears any selection there.
                SelectRow(_rightList, _model.SelectedResource);
            }
            finally
            {
                _leftList.EndUpdate();
                _rightList.EndUpdate();
                // The finally block resets the flag even if reading the model throws, so later
                // user events are not silently ignored.
                _filling = false;
            }
        }

        private void FillPermissions()
        {
            _filling = true;
            try
            {
                _permissions.BeginUpdate();
                _permissions.Items.Clear();
                foreach (var item in _model.PermissionGridItems)
                {
                    // A directly held verb shows as checked even when a group also grants it.
                    // Indeterminate appears only for a verb that is inherited and not selected.
                    var state = item.IsSelected ? CheckState.Checked : item.IsInherited ? CheckState.Indeterminate : CheckState.Unchecked;
                    _permissions.Items.Add(item, state);
                }
            }
            finally
            {
                _permissions.EndUpdate();
                _filling = false;
            }
        }

        private static void SelectRow(ListBox list, IResource resource)
        {
            // Rows are matched by reference, so the chosen resource must be the same instance the
            // model lists in Resources. If no row holds it, FirstOrDefault gives null and the
            // list's selection is cleared.
            list.SelectedItem = list.Items.Cast<ResourceRow>().FirstOrDefault(x => ReferenceEquals(x.Resource, resource));
        }

        private void LeftList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each list passes itself and then the other, so choosing in one list clears the
            // choice in the other.
            OnListSelection(_leftList, _rightList);
        }

        private void RightList_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnListSelection(_rightList, _leftList);
        }

        private void OnListSelection(ListBox list, ListBox other)
        {
            // Ignored during fills, while unbound, and when the selection became empty, as it does
            // after ClearSelected.
            if (_filling || _model == null || !(list.SelectedItem is ResourceRow row))
                return;

            // Clearing the other list raises its own SelectedIndexChanged; the flag makes that
            // nested call return at once.
            _filling = true;
            other.ClearSelected();
            _filling = false;
            // The model is told last, after the lists already show a single choice. If the model
            // then changes PermissionGridItems, the ListChanged handler refills the verbs.
            _model.SelectedResource = row.Resource;
        }

        private void Permissions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_filling || _model == null)
                return;

            // The items are the PermissionGridItem objects added in FillPermissions, so the row
            // index gives the matching grid item.
            var item = (PermissionGridItem)_permissions.Items[e.Index];
            // ItemCheck fires before the state changes, so e.NewValue is the state the user asked
            // for.
            item.IsSelected = e.NewValue == CheckState.Checked;
            // An unticked verb that a group still grants shows as inherited.
            if (!item.IsSelected && item.IsInherited)
                e.NewValue = CheckState.Indeterminate;
        }

        /// <summary>
        /// A row of the resource lists; an inherited-only row says so.
        /// </summary>
        private sealed class ResourceRow
        {
            /// <summary>
            /// False for a row the resource reaches only through inheritance; ToString then appends
            /// the inherited suffix.
            /// </summary>
            private readonly bool _isDirect;

            public ResourceRow(IResource resource, bool isDirect)
            {
                Resource = resource;
                _isDirect = isDirect;
            }

            public IResource Resource { get; }

            public override string ToString()
            {
                // The list boxes show each row through this method, as the formatted resource plus
                // the suffix when it is not direct.
                return Resource.FormatWith(Globals.Formatters.ResourceFormatter)
                       + (_isDirect ? string.Empty : " " + Resources.PermissionsView_InheritedSuffix);
            }
        }
    }
}
