using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Base of the detail page of one action type: the title, the target (the resource the action
    /// works on, kept as the action's parent) and the type; the pages add the action's parameters.
    /// A page only loads an action of its own type or a new one.
    /// </summary>
    public abstract class ActionDetailViewModel : TitleProviderResourcePageViewModel, ICSObjectPageViewModel
    {
        private int _targetId;

        protected ActionDetailViewModel(ActionTypes actionType, UseOption targetUse = UseOption.Required)
        {
            MyActionType = actionType;
            TargetUse = targetUse;
            IsAutoTitle = true;

            ChangeTargetCommand = new HardCommand(ExecuteChangeTargetCommand);

            if (targetUse == UseOption.Required)
            {
                AddValidationRule(() => TargetId, () => this, x => x.TargetId != 0,
                    x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            }
        }

        public ActionTypes MyActionType { get; }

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
            get => _targetId;
            set
            {
                if (!SetField(ref _targetId, value))
                    return;
                OnTargetChanged();
                Update();
            }
        }

        public IResource GetTarget()
        {
            return TargetId == 0 ? null : Globals.CurrentSession.DataReader.GetCachedItem<Resource>(TargetId);
        }

        public virtual void Load(ICSObject resource, ObjectResult response)
        {
            var action = (CentralServer.Action)resource;

            // The stored target is taken over without OnTargetChanged: that runs for changes the user
            // makes, and each page loads what depends on the target itself.
            _targetId = action.ParentId;
            OnPropertyChanged(nameof(TargetId));

            // A stored title is kept as it is; a new action takes the title generated from its
            // target and parameters until the user types one.
            IsAutoTitle = string.IsNullOrEmpty(action.Title);
            ViewTitle = action.Title;
        }

        public virtual void Save(ICSObject resource, UpdateRequest request)
        {
            var action = (CentralServer.Action)resource;

            action.ActionType = MyActionType;
            action.ParentId = TargetId;
            action.Title = Title;
        }

        /// <summary>
        /// Runs when the user (or a load) points the action at another resource.
        /// </summary>
        protected virtual void OnTargetChanged()
        {
        }

        /// <summary>
        /// Resources the action can be pointed at.
        /// </summary>
        protected virtual IEnumerable<IResource> GetTargetCandidates()
        {
            Globals.CurrentSession.DataReader.Refresh(CSObjectTypes.Resource);
            return Globals.CurrentSession.DataReader.GetData<Resource>().Values
                .Where(x => x.Type != ResourceType.Component && x.Type != ResourceType.VCASecondaryMappings)
                .OrderBy(x => x.Title)
                .Cast<IResource>();
        }

        private void ExecuteChangeTargetCommand()
        {
            var model = new SingleItemSelectorViewModel<IResource>(GetTargetCandidates().ToList())
            {
                Caption = Resources.Utils_SelectResource_Caption
            };
            model.Current = model.Items.FirstOrDefault(x => x.Id == TargetId);

            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = Resources.Utils_SelectResource_TableCaption } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    TargetId = model.Current.Id;
                }
            }
        }
    }
}
