/*
 * Extends the shared action page with a read-only action field and a reload button. Both are shown
 * only when the bound view model is an AccessControlActionDetailViewModel; otherwise the handler
 * hides them and binds nothing more.
 */
using System;
using System.Drawing;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of the access-control actions: the shared action fields and, for an action of the
    /// access control system, the action chosen from those the target system offers.
    /// </summary>
    public class AccessControlActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexIconEditBox _action;
        private readonly GarvanexSimpleButton _reload;

        public AccessControlActionDetailView()
        {
            _action = AddEditor(new GarvanexIconEditBox { Name = "_action", Caption = Resources.AccessControlActionDetailView_Action_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _reload = AddButton(Resources.ActivatePtzPresetActionDetailView_Reload_Text);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = ViewModel as AccessControlActionDetailViewModel;
            _action.Visible = _reload.Visible = viewModel != null;
            if (viewModel == null)
                return;

            // Shows the Title stored under ActionId in ActionDictionary. A null id shows empty; an
            // id missing from the dictionary, or any id while the dictionary is null, shows the
            // raw id itself.
            ControlBindings.AddOneWayBinding(_action.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.ActionId,
                x => x == null ? null : viewModel.ActionDictionary != null && viewModel.ActionDictionary.TryGetValue(x, out var action) ? action.Title : x);
            ControlBindings.AddCommandBinding(_action.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectActionCommand);
            ControlBindings.AddCommandBinding(_reload, viewModel.ReloadCommand);
            // Registers the action caption under the ActionId property name in FieldNames.
            viewModel.FieldNames[nameof(viewModel.ActionId)] = _action.Caption;
        }
    }
}
