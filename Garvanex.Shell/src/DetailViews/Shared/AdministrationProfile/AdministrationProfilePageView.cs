/*
 * Mirrors the view model's permission list in a checked list and rebuilds the whole list whenever
 * the model's list changes. Each item's tick state is computed from the item. A user click changes
 * IsSet only on editable items, and the shown state is then recomputed. Binding and unbinding
 * attach and detach the list-changed handler, so a replaced model no longer drives this view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// Administration profile page: one tick per administration or global permission. A
    /// permission a group grants while the profile does not set it shows as indeterminate; the
    /// rights the built-in administrators keep cannot be changed.
    /// </summary>
    public partial class AdministrationProfilePageView : DetailPageView
    {
        private IAdministrationProfilePageViewModel _model;
        /// <summary>
        /// True while FillPermissions rebuilds the items, so the ItemCheck handler ignores every
        /// event raised during the rebuild.
        /// </summary>
        private bool _filling;

        public AdministrationProfilePageView()
        {
            InitializeComponent();
            _permissions.DisplayMember = nameof(AdministrationPermissionViewModel.Text);
            ViewModelType = typeof(IAdministrationProfilePageViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            _model = (IAdministrationProfilePageViewModel)ViewModel;
            _model.Permissions.ListChanged += Permissions_ListChanged;
            FillPermissions();
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            if (_model != null)
            {
                _model.Permissions.ListChanged -= Permissions_ListChanged;
                _model = null;
            }
        }

        private void Permissions_ListChanged(object sender, ListChangedEventArgs e)
        {
            FillPermissions();
        }

        private void FillPermissions()
        {
            _filling = true;
            try
            {
                _permissions.BeginUpdate();
                _permissions.Items.Clear();
                foreach (var item in _model.Permissions)
                {
                    _permissions.Items.Add(item, GetState(item));
                }

                // Sizes the list to show every row without scrolling, and at least one row high.
                // For 5 rows of height 16 that is 5 × 16 + 4 = 84.
                _permissions.Height = Math.Max(1, _permissions.Items.Count) * _permissions.ItemHeight + 4;
            }
            finally
            {
                _permissions.EndUpdate();
                _filling = false;
            }
        }

        private CheckState GetState(AdministrationPermissionViewModel item)
        {
            if (item.IsSet)
                return CheckState.Checked;

            // Indeterminate appears only when the model supports inheritance and the item is
            // inherited but not set.
            return _model.SupportsPermissionInheritance && item.IsInherited ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        private void Permissions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_filling || _model == null)
                return;

            var item = (AdministrationPermissionViewModel)_permissions.Items[e.Index];
            if (item.IsEditable)
                item.IsSet = e.NewValue == CheckState.Checked;

            // Replaces the new state with the recomputed one. A non-editable item keeps its state,
            // and unticking a set item that is still inherited shows Indeterminate where the model
            // supports inheritance.
            e.NewValue = GetState(item);
        }
    }
}
