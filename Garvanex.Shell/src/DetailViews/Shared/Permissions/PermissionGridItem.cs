using System;
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// A row of the permission grid: one verb of the chosen recipient and resource pair. The state
    /// is read from and written to the page through the given delegates, so the grid and the page
    /// never disagree.
    /// </summary>
    public class PermissionGridItem : PropertyChangedNotifier
    {
        private readonly Func<PermissionBinding, bool> _getIsSelected;
        private readonly Action<PermissionBinding, bool> _setIsSelected;
        private readonly Func<PermissionBinding, bool> _getIsInherited;

        public PermissionGridItem(PermissionBinding binding, string text, Func<PermissionBinding, bool> getIsSelected,
            Action<PermissionBinding, bool> setIsSelected, Func<PermissionBinding, bool> getIsInherited)
        {
            Binding = binding;
            Text = text;
            _getIsSelected = getIsSelected;
            _setIsSelected = setIsSelected;
            _getIsInherited = getIsInherited;
        }

        public PermissionBinding Binding { get; }

        public UserPermissions Permission => Binding.Permission;

        public string Text { get; }

        /// <summary>
        /// Whether the recipient holds the verb itself (not only through a group).
        /// </summary>
        public bool IsSelected
        {
            get => _getIsSelected(Binding);
            set
            {
                if (value == IsSelected)
                    return;

                _setIsSelected(Binding, value);
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Whether a group of the recipient holds the verb, so the recipient has it anyway.
        /// </summary>
        public bool IsInherited => _getIsInherited(Binding);

        public override string ToString() => Text;
    }
}
