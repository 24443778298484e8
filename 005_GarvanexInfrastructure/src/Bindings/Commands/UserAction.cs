using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Infrastructure.Bindings.Commands
{
    /// <summary>
    /// Kind of a user action, used to group and place it.
    /// </summary>
    public enum UserActionType
    {
        Other,
        Create,
        Edit,
        Delete,
        Navigation,
        ClearSelection
    }

    /// <summary>
    /// A rule that decides whether the current user may use something.
    /// </summary>
    public interface IRestriction
    {
        bool CheckAccess();
    }

    /// <summary>
    /// An action offered to the user by a view (toolbar button, menu item). It can run only when
    /// its command can run and every restriction grants access.
    /// </summary>
    public class UserAction : UiCommand
    {
        public UserAction(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }

        public UserAction(System.Windows.Input.ICommand command)
            : base(command)
        {
        }

        public UserActionType ActionType { get; set; }

        /// <summary>
        /// The action a view runs on its default gesture (double click, Enter).
        /// </summary>
        public bool IsDefault { get; set; }

        public BindingOptions BindingOption { get; set; } = BindingOptions.Default;

        public ICollection<IRestriction> Restrictions { get; } = new List<IRestriction>();

        /// <summary>
        /// Place among the actions of the same kind, lowest first.
        /// </summary>
        public int SortOrder { get; set; }

        public object Tag { get; set; }

        public bool IsAllowed => Restrictions.All(x => x.CheckAccess());

        public override bool CanExecute(object parameter)
        {
            return IsAllowed && base.CanExecute(parameter);
        }

        public override void Execute(object parameter)
        {
            if (IsAllowed)
                base.Execute(parameter);
        }
    }
}
