/*
 * Shows and edits an external service event through DevExpress editors bound to a view model. The
 * constructor builds the control tree, prepares the target event lookup and its manager, then
 * subscribes to the base view's binding events. Each ViewModelBinding casts ViewModel and its
 * parent, wires text, image, enabled-state and command bindings, fills the lookup from the model's
 * Events and registers an error manager. ViewModelUnbinding clears those bindings and detaches the
 * lookup source, so the single manager can be reused on the next bind.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Utililities;
using static Garvanex.Controls.Helpers.LookupHelpers;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Class to handle the GUI the the external service detail view
    /// </summary>
    public class ExternalServiceDetailView : GarvanexXtraView
    {
        #region Private Member Variables

        /// <summary>
        /// Wraps the target event lookup's repository item. It is given the model's list on each
        /// bind and has that list removed on unbind.
        /// </summary>
        private readonly RepositoryItemLookUpEditManager _vcaManager;
        private IContainer components;
        private GarvanexScrollableControl Scrollable;
        private GarvanexPanel Panel;
        private GarvanexTableLayoutPanel Table;
        /// <summary>
        /// Protected, unlike the other editors, so derived classes can reach it.
        /// </summary>
        protected GarvanexIconEditBox _eventType;
        private GarvanexIconEditBox _serviceGroup;
        private GarvanexIconEditBox _source;
        private GarvanexTextBox _title;
        private GarvanexLookupEditBox _targetEvent;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalServiceDetailView" /> class.
        /// </summary>
        public ExternalServiceDetailView()
        {
            // Must run first, because the lines below dereference _eventType and _targetEvent,
            // which are created there and would otherwise be null.
            InitializeComponent();

            ((RepositoryItemTextEdit) ((CustomIconTextEditControl) _eventType.GarvanexIconTextEditButton.IconTextEdit).Properties).NullValuePrompt = Resources.EventDetailView_BindViewModel_NullValuePrompt;

            _targetEvent.LookUpEdit.Properties.FormatForLookupEntry();

            // Created once per view and reused across every bind and unbind cycle.
            _vcaManager = new RepositoryItemLookUpEditManager(_targetEvent.LookUpEdit.Properties);

            // Subscribed after _vcaManager is assigned, since both handlers use it.
            ViewModelBinding += ExternalServiceDetailView_ViewModelBinding;
            ViewModelUnbinding += ExternalServiceDetailView_ViewModelUnbinding;
        }

        #endregion

        #region Event Handlers

        private void ExternalServiceDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if a different view model type is bound.
            ExternalServiceEventDetailViewModel model = (ExternalServiceEventDetailViewModel)ViewModel;

            // The event type lives on the parent EventViewModel, so both bindings here cast
            // ParentViewModel, and any other parent type throws.
            ControlBindings.AddBinding(_eventType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, (EventViewModel)model.ParentViewModel, x => x.EventType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            // The button runs the parent's SelectEventTypeCommand, while the text box, set
            // read-only in InitializeComponent, only shows the formatted type.
            ControlBindings.AddCommandBinding(_eventType.GarvanexIconTextEditButton.SimpleButton, ((EventViewModel)model.ParentViewModel).SelectEventTypeCommand, Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Default);

            ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, model, x => x.Title);

            // A SourceId of 0 means no source, so the None text is shown instead of formatting id
            // 0, and the next binding shows no image.
            ControlBindings.AddOneWayBinding(_source.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, model, x => x.SourceId, x => x == 0 ? Resources.None : x.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));
            ControlBindings.AddOneWayNotifyPropertyChangedBinding(_source.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, model, x => x.SourceId,
                x => x == 0 ? null : ImageHelper.GetImage16(CsObjectHelpers.GetResourceImageType(x, Globals.CurrentSession.DataReader.Cache)));
            ControlBindings.AddCommandBinding(_source.GarvanexIconTextEditButton.SimpleButton, model.ChangeSourceCommand, Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Default);

            ControlBindings.BindResourceId(_serviceGroup.GarvanexIconTextEditButton.IconTextEdit, model, x => x.GroupId);
            // One-way, so the whole button control's Enabled follows IsGroupEnabled and nothing is
            // written back to the model.
            ControlBindings.AddOneWayBinding(_serviceGroup.GarvanexIconTextEditButton, x => x.Enabled, model, x => x.IsGroupEnabled);
            ControlBindings.AddCommandBinding(_serviceGroup.GarvanexIconTextEditButton.SimpleButton, model.ChangeGroupCommand, Garvanex.Infrastructure.Bindings.Commands.BindingOptions.Default);

            // Supplies the lookup's rows from this model's Events. Unbinding replaces them with
            // null.
            _vcaManager.BindLookupEditSource(model.Events);
            // An empty lookup value shows the None text. EventTitle is passed in so a target event
            // missing from Events can still be displayed.
            _vcaManager.HandleEmpty(string.Empty, Resources.None).HandleNotInList(model.EventTitle);
            // Re-applies the not-in-list text whenever EventTitle changes, because the call above
            // only uses the value at bind time.
            ControlBindings.AddActionBinding(this, model, x => x.EventTitle, (view, value) => { _vcaManager.HandleNotInList(value.EventTitle); });

            // Two-way, so the lookup's selected key and EventId stay in step.
            ControlBindings.AddBinding(_targetEvent.LookUpEdit, x => x.EditValue, model, x => x.EventId);

            ControlBindings.Register(new DxPropertyErrorManager(this){DataSource = ViewModel});
            // Maps property names to on-screen captions, so errors for GroupId and EventId name
            // the fields as the user sees them.
            model.FieldNames[nameof(model.GroupId)] = _serviceGroup.Caption;
            model.FieldNames[nameof(model.EventId)] = _targetEvent.Caption;
        }

        private void ExternalServiceDetailView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Removes the bindings the binding handler added to ControlBindings, so a later bind
            // to another model starts from none.
            ControlBindings.Clear();

            // The manager outlives each binding, and detaching its source drops the reference to
            // this model's Events list before the next bind.
            _vcaManager.Unsubscribe();
            _vcaManager.BindLookupEditSource(null);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so it can be null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not components was disposed, so the base control always releases its
            // own resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates each control, suspends layout and begins init on the editor properties, then
        /// applies localized resources. It nests Scrollable, Panel and Table, places the editors in
        /// Table cells, and finally ends init and resumes layout in reverse order.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExternalServiceDetailView));
            Scrollable = new GarvanexScrollableControl();
            Panel = new GarvanexPanel();
            Table = new GarvanexTableLayoutPanel();
            _eventType = new GarvanexIconEditBox();
            _serviceGroup = new GarvanexIconEditBox();
            _source = new GarvanexIconEditBox();
            _title = new GarvanexTextBox();
            _targetEvent = new GarvanexLookupEditBox();
            Scrollable.Panel.SuspendLayout();
            Scrollable.SuspendLayout();
            ((ISupportInitialize)Panel).BeginInit();
            Panel.SuspendLayout();
            Table.SuspendLayout();
            ((ISupportInitialize)_eventType.IconTextEditProperties).BeginInit();
            ((ISupportInitialize)_serviceGroup.IconTextEditProperties).BeginInit();
            ((ISupportInitialize)_source.IconTextEditProperties).BeginInit();
            ((ISupportInitialize)_title.TextEditProperties).BeginInit();
            SuspendLayout();
            // 
            // Scrollable
            // 
            Scrollable.BackColor = Color.Transparent;
            resources.ApplyResources(Scrollable, "Scrollable");
            Scrollable.Name = "Scrollable";
            // 
            // Scrollable.Panel
            // 
            Scrollable.Panel.Controls.Add(Panel);
            // 
            // Panel
            // 
            resources.ApplyResources(Panel, "Panel");
            Panel.BorderStyle = BorderStyles.NoBorder;
            Panel.ContentImageOffset = new Point(0, 0);
            Panel.Controls.Add(Table);
            Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(Table, "Table");
            Table.Controls.Add(_eventType, 0, 0);
            Table.Controls.Add(_serviceGroup, 0, 2);
            Table.Controls.Add(_source, 0, 2);
            Table.Controls.Add(_title, 0, 1);
            Table.Controls.Add(_targetEvent, 0, 4);
            Table.LineColor = Color.Empty;
            Table.LineWidth = 0f;
            Table.Name = "Table";
            // 
            // _eventType
            // 
            resources.ApplyResources(_eventType, "_eventType");
            _eventType.EditMaximumSize = new Size(380, 0);
            _eventType.IconTextEditButtonMaximumSize = new Size(0, 0);
            _eventType.IconTextEditProperties.Image = null;
            _eventType.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _eventType.IconTextEditProperties.ReadOnly = true;
            _eventType.IsButtonVisible = true;
            _eventType.Name = "_eventType";
            // 
            // _serviceGroup
            // 
            resources.ApplyResources(_serviceGroup, "_serviceGroup");
            _serviceGroup.EditMaximumSize = new Size(380, 0);
            _serviceGroup.IconTextEditButtonMaximumSize = new Size(0, 0);
            _serviceGroup.IconTextEditProperties.Image = null;
            _serviceGroup.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _serviceGroup.IsButtonVisible = true;
            _serviceGroup.Name = "_serviceGroup";
            _serviceGroup.ReadOnly = false;
            // 
            // _source
            // 
            resources.ApplyResources(_source, "_source");
            _source.EditMaximumSize = new Size(380, 0);
            _source.IconTextEditButtonMaximumSize = new Size(0, 0);
            _source.IconTextEditProperties.Image = null;
            _source.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _source.IsButtonVisible = true;
            _source.Name = "_source";
            _source.ReadOnly = false;
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new Size(380, 0);
            _title.Name = "_title";
            // 
            // _targetEvent
            // 
            resources.ApplyResources(_targetEvent, "_targetEvent");
            _targetEvent.EditMaximumSize = new Size(380, 0);
            _targetEvent.Name = "_targetEvent";
            // 
            // ExternalServiceDetailView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(Scrollable);
            Name = "ExternalServiceDetailView";
            Scrollable.Panel.ResumeLayout(false);
            Scrollable.Panel.PerformLayout();
            Scrollable.ResumeLayout(false);
            Scrollable.PerformLayout();
            ((ISupportInitialize)Panel).EndInit();
            Panel.ResumeLayout(false);
            Panel.PerformLayout();
            Table.ResumeLayout(false);
            Table.PerformLayout();
            ((ISupportInitialize)_eventType.IconTextEditProperties).EndInit();
            ((ISupportInitialize)_serviceGroup.IconTextEditProperties).EndInit();
            ((ISupportInitialize)_source.IconTextEditProperties).EndInit();
            ((ISupportInitialize)_title.TextEditProperties).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
