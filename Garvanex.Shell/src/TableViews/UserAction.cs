using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    /// An action offered to the user by a table view (toolbar button, menu item). It can run only
    /// when its command can run and every restriction grants access.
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

        /// <summary>
        /// How a bound control follows the action; None keeps the control enabled whatever
        /// CanExecute says.
        /// </summary>
        public BindingOptions BindingOption { get; set; } = BindingOptions.Default;

        public ICollection<IRestriction> Restrictions { get; } = new List<IRestriction>();

        /// <summary>
        /// Name of the group the action is shown in.
        /// </summary>
        public string Group { get; set; }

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
