/*
 * Binds this event detail panel's editors to a VcaEventDetailViewModel when a view model is bound,
 * and removes every binding when it is unbound. The event type editor and its button bind to the
 * parent view model. The title, source, reload button, warning strip and rule editor bind to the
 * view model itself. The source and warning editors use converters to turn ids and messages into
 * display text, images or visibility.
 */
using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Controls;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public partial class VcaEventDetailView : GarvanexXtraView
    {
        public VcaEventDetailView()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, because the event type editor only exists once that
            // call has built it.
            this._eventType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt = Resources.EventDetailView_BindViewModel_NullValuePrompt;

            // Subscribed once in the constructor, so the pair of handlers runs on every later bind
            // and unbind.
            this.ViewModelBinding += this.VcaEventDetailView_ViewModelBinding;
            this.ViewModelUnbinding += this.VcaEventDetailView_ViewModelUnbinding;
        }

        private void VcaEventDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            // A view model of any other type makes this cast throw InvalidCastException.
            var vm = (VcaEventDetailViewModel)this.ViewModel;

            this.ControlBindings.AddBinding(this._eventType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, vm.ParentViewModel, x => x.EventType, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter), null);
            this.ControlBindings.AddCommandBinding(this._eventType.GarvanexIconTextEditButton.SimpleButton, vm.ParentViewModel.SelectEventTypeCommand);
            this.ControlBindings.AddBinding(this._title.TextEdit, x => x.EditValue, vm, x => x.Title);
            // A SourceId of 0 shows Resources.None, and the image binding below gives null for it,
            // so no icon is drawn.
            this.ControlBindings.AddOneWayBinding(this._source.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, vm, x => x.SourceId, x => x == 0 ? Resources.None : x.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
            this.ControlBindings.AddOneWayNotifyPropertyChangedBinding(this._source.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, vm, x => x.SourceId, x => x != 0 ? ImageHelper.GetImage16(x.GetResourceImageType(Globals.CurrentSession.DataReader.Cache)) : null);
            this.ControlBindings.AddCommandBinding(this._source.GarvanexIconTextEditButton.SimpleButton, vm.ChangeSourceCommand);

            this.ControlBindings.AddCommandBinding(this._reload, vm.LoadServerDataCommand);
            this.ControlBindings.AddBinding(this._reload, x => x.Visible, vm, x => x.HasServer);

            this.ControlBindings.AddOneWayBinding(this._warningLabel, x => x.Text, vm, x => x.DataErrorMessage);
            // Shows the warning strip only when the message is neither null nor empty.
            this.ControlBindings.AddOneWayBinding(this._warning, x => x.Visible, vm, x => x.DataErrorMessage, x => !string.IsNullOrEmpty(x));
            this.ControlBindings.AddCommandBinding(this._vca.GarvanexIconTextEditButton.SimpleButton, vm.SelectVcaRuleCommand);
            // The converter ignores the VcaId value and reads vm.VcaTitle, so a change to VcaId
            // redraws the text with the current title.
            this.ControlBindings.AddOneWayBinding(this._vca.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, vm, x => x.VcaId, x => vm.VcaTitle);

            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = this.ViewModel });
            // Records the _vca editor's caption as the name for the VcaId field.
            vm.FieldNames["VcaId"] = this._vca.Caption;
        }

        private void VcaEventDetailView_ViewModelUnbinding(object sender, EventArgs e)
        {
            var vm = (VcaEventDetailViewModel)this.ViewModel;
            // Removes all bindings, so the next bind starts from an empty set.
            this.ControlBindings.Clear();
        }
    }
}
