/*
 * Hosts a dialog for configuring event-to-action rules, with an events list, a rules list and an
 * actions list side by side. The constructor creates one EventsActionRulesConfiguratorViewModel
 * and gives each child view its matching sub-view-model. The buttons and the read-only server
 * field are bound to that view model only when the control loads. Double-clicking a rule brings
 * the rule's source event and target action into focus in the side views.
 */
using System;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.Wizards.EventActionRules
{
    public partial class EventsActionRulesConfiguratorView : DialogControlBase, IDialogView
    {
        public EventsActionRulesConfiguratorView()
        {
            InitializeComponent();

            _rulesView.RuleGridItemDoubleClicked += _rulesView_RuleGridItemDoubleClicked;

            // The child views are wired up only after this line because the designer leaves their
            // ViewModel set to null.
            ViewModel = new EventsActionRulesConfiguratorViewModel();

            _actionsView.ViewModel = ViewModel.ActionsViewModel;
            _eventsView.ViewModel = ViewModel.EventsViewModel;
            _rulesView.ViewModel = ViewModel.RulesViewModel;
        }

        public EventsActionRulesConfiguratorViewModel ViewModel { get; private set; }

        #region IView

        object IView.ViewModel
        {
            get { return ViewModel; }
            // Assignments are ignored, so the view model created in the constructor is kept for
            // the control's whole lifetime.
            set { }
        }

        IDialogViewModel IDialogView.DialogViewModel
        {
            get { return ViewModel; }
        }

        System.Windows.Forms.IButtonControl IDialogView.AcceptButton
        {
            // No accept or cancel button is exposed here; OK and Cancel act through the command
            // bindings set up in BindViewModel.
            get { return null; }
        }

        System.Windows.Forms.IButtonControl IDialogView.CancelButton
        {
            get { return null; }
        }
        #endregion
        private void _rulesView_RuleGridItemDoubleClicked(object sender, RuleGridItemDoubleClickedEventArgs e)
        {
            // An event matches only when both its ResourceId equals the rule's SourceId and its
            // item id equals EventId. If no event matches, nothing is focused, and the action
            // lookup still runs.
            var item = ViewModel.EventsViewModel.Items.FirstOrDefault(x =>
                x.ResourceId == e.Item.Rule.SourceId &&
                x.Item.Id == e.Item.Rule.EventId);

            if (item != null)
            {
                _eventsView.FocusItem(item);
            }

            // Actions also compare ActionParameter, so the same action on the same target with a
            // different parameter is not focused.
            var action = ViewModel.ActionsViewModel.Items.FirstOrDefault(x =>
                x.ResourceId == e.Item.Rule.TargetId &&
                x.Item.Id == e.Item.Rule.ActionId &&
                x.ActionParameter == e.Item.Rule.ActionParameter);
            if (action != null)
            {
                _actionsView.FocusItem(action);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Binding runs after base.OnLoad rather than in the constructor.
            BindViewModel();
        }

        private void BindViewModel()
        {
            ControlBindings.AddCommandBinding(_okButton, ViewModel.OkCommand);
            ControlBindings.AddCommandBinding(_cancelButton, ViewModel.CancelCommand);

            // _server shows ServerId through a resource-id binding, and the designer marks the
            // field read-only.
            ControlBindings.BindResourceId(_server, ViewModel, x => x.ServerId);

            ControlBindings.AddCommandBinding(_addEvent, ViewModel.AddEventCommand);
            ControlBindings.AddCommandBinding(_removeEvent, ViewModel.RemoveEventCommand);

            ControlBindings.AddCommandBinding(_addAction, ViewModel.AddActionCommand);
            ControlBindings.AddCommandBinding(_replaceAction, ViewModel.ReplaceActionCommand);
            ControlBindings.AddCommandBinding(_removeAction, ViewModel.RemoveActionCommand);
        }
    }
}
