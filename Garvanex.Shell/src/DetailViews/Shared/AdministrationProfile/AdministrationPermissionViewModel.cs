using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// A row of the administration profile page: one administration or global permission, whether
    /// the profile sets it, and whether a group of the resource grants it anyway.
    /// </summary>
    public class AdministrationPermissionViewModel : ViewModel
    {
        private bool _isSet;
        private bool _isEditable = true;
        private IList<int> _inheritedFrom = new List<int>();

        public AdministrationPermissionViewModel(Enum permission)
        {
            Permission = permission;
        }

        public Enum Permission { get; }

        public string Text => Permission.FormatWith(Globals.Formatters.EnumDisplayNameFormatter);

        public bool IsSet
        {
            get => _isSet;
            set
            {
                if (SetProperty(ref _isSet, value))
                    UpdateState();
            }
        }

        /// <summary>
        /// False for the rights the built-in administrators keep.
        /// </summary>
        public bool IsEditable
        {
            get => _isEditable;
            set => SetProperty(ref _isEditable, value);
        }

        public bool IsInherited => _inheritedFrom.Count > 0;

        /// <summary>
        /// The ids of the groups that grant the permission.
        /// </summary>
        public IList<int> InheritedFrom => _inheritedFrom;

        /// <summary>
        /// Takes over what the groups currently grant.
        /// </summary>
        public void Update(InheritedPermissions inheritedPermissions)
        {
            _inheritedFrom = inheritedPermissions.GetInheritedFrom(Permission).ToList();
            OnPropertyChanged(nameof(IsInherited));
            OnPropertyChanged(nameof(InheritedFrom));
        }
    }
}
