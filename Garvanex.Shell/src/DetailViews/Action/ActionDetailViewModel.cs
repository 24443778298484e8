using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Base of the detail page of one action type: the title, the target (the resource the action
    /// works on, kept as the action's parent) and the type; the pages add the action's parameters.
    /// A page only loads an action of its own type or a new one.
    /// </summary>
    public abstract class ActionDetailViewModel : TypedResourceDetailViewModel<CentralServer.Action, ActionTypes>
    {
        protected ActionDetailViewModel(ActionTypes actionType, UseOption targetUse = UseOption.Required)
            : base(actionType, nameof(TargetId), (x, type) => x.ActionType = type)
        {
            TargetUse = targetUse;

            ChangeTargetCommand = new HardCommand(ExecuteChangeParentResourceCommand);

            if (targetUse == UseOption.Required)
            {
                AddValidationRule(() => TargetId, () => this, x => x.TargetId != 0,
                    x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            }
        }

        public ActionTypes MyActionType => MyType;

        public UseOption TargetUse { get; }

        /// <summary>
        /// The action dialog this page belongs to.
        /// </summary>
        public new ActionViewModel ParentViewModel => (ActionViewModel)base.ParentViewModel;

        [NotifyPropertyChanged(false)]
        public ICommand ChangeTargetCommand { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int TargetId
        {
            get => ParentResourceId;
            set => ParentResourceId = value;
        }

        /// <summary>
        /// Whether the action takes a target at all.
        /// </summary>
        public bool IsTargetAssignable => TargetUse != UseOption.Ignore;

        /// <summary>
        /// Whether the target is one of the server's own objects rather than a configured one.
        /// </summary>
        public bool IsSystem => GetTarget()?.IsSystemObject ?? false;

        public IResource GetTarget() => GetParentResource();

        protected sealed override void OnParentResourceChanged() => OnTargetChanged();

        /// <summary>
        /// Runs when the user (or a load) points the action at another resource.
        /// </summary>
        protected virtual void OnTargetChanged()
        {
        }
    }
}
