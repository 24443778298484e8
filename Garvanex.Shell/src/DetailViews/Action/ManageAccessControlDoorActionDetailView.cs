/*
 * A WinForms detail view for a manage-access-control-door action. The constructor builds the
 * controls and subscribes to the view model binding and unbinding events. When a view model is
 * attached, the action type is bound to the parent view model, and the title, target and code are
 * bound to the view model itself. An error manager is registered after those bindings. Unbinding
 * clears ControlBindings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    public class ManageAccessControlDoorActionDetailView : GarvanexXtraView
    {
        #region Data Members

        private IContainer components;
        private GarvanexScrollableControl Scrollable;
        private GarvanexPanel Panel;
        private GarvanexTableLayoutPanel Table;
        private GarvanexIconEditBox _source;
        private GarvanexTextBox _title;
        protected GarvanexIconEditBox _actionType;
        private GarvanexLookupEditBox _code;

        #endregion Data Members

        #region Constructors

        public ManageAccessControlDoorActionDetailView()
        {
            InitializeComponent();

            // The action type edit is read-only, so this prompt shows while no action type has
            // been chosen.
            _actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt = Properties.Resources.EventDetailView_BindViewModel_NullValuePrompt;
            _code.LookUpEdit.Properties.DefaultUi();
            _code.LookUpEdit.Properties.FormatForLookupEntry();

            _code.LookUpEdit.HandleEmptyText = true;
            _code.LookUpEdit.HandleNotInList = true;

            // Bindings are made only when a view model is attached, not in the constructor.
            ViewModelBinding += ManageAccessControlDoorActionDetailView_ViewModelBinding;
            ViewModelUnbinding += ManageAccessControlDoorActionDetailView_ViewModelUnbinding;
        }
        #endregion Constructors

        #region Event Handlers

        private void ManageAccessControlDoorActionDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            // The direct cast throws if a view model of any other type is attached.
            ManageAccessControlDoorActionDetailViewModel m = (ManageAccessControlDoorActionDetailViewModel)ViewModel;
            // Action type lives on the parent view model, is shown through the enum display-name
            // formatter and updates the source on each property change.
            ControlBindings.AddBinding(_actionType.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, m.ParentViewModel, x => x.ActionType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter),
                null, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddCommandBinding(_actionType.GarvanexIconTextEditButton.SimpleButton, m.ParentViewModel.SelectActionTypeCommand, BindingOptions.None);
            ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, m, x => x.Title,
                null, null, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            // The read-only target box is bound by resource id, and its button runs
            // ChangeTargetCommand, the only way this view changes the target.
            ControlBindings.BindResourceId(_source.GarvanexIconTextEditButton.IconTextEdit, m, x => x.TargetId);
            ControlBindings.AddCommandBinding(_source.GarvanexIconTextEditButton.SimpleButton, m.ChangeTargetCommand, BindingOptions.None);
            // The lookup items are built once from Codes at bind time; because Codes omits None,
            // None is never offered.
            _code.LookUpEdit.Properties.DataSource = m.Codes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
            ControlBindings.AddBinding(_code.LookUpEdit, x => x.EditValue, m, x => x.Code,
                null, null, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);

            // Records the on-screen caption of the code control under the Code property name in
            // the view model's FieldNames.
            m.FieldNames[nameof(m.Code)] = _code.Caption;

            // Registered after all bindings, with the view model as data source.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
        }

        private void ManageAccessControlDoorActionDetailView_ViewModelUnbinding(object sender, EventArgs e)
        {
            // Empties ControlBindings, which the binding handler filled, so a later binding starts
            // fresh.
            ControlBindings.Clear();
        }

        #endregion Event Handlers

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table stacks action type, title, target and code in rows 0 to 3, each capped at 380
        /// pixels wide; the action type and target edits are read-only with visible buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManageAccessControlDoorActionDetailView));
            Scrollable = new GarvanexScrollableControl();
            Panel = new GarvanexPanel();
            Table = new GarvanexTableLayoutPanel();
            _code = new GarvanexLookupEditBox();
            _source = new GarvanexIconEditBox();
            _title = new GarvanexTextBox();
            _actionType = new GarvanexIconEditBox();
            Scrollable.SuspendLayout();
            ((ISupportInitialize)Panel).BeginInit();
            Panel.SuspendLayout();
            Table.SuspendLayout();
            ((ISupportInitialize)_source.IconTextEditProperties).BeginInit();
            ((ISupportInitialize)_title.TextEditProperties).BeginInit();
            ((ISupportInitialize)_actionType.IconTextEditProperties).BeginInit();
            SuspendLayout();
            // 
            // Scrollable
            // 
            Scrollable.Panel.Controls.Add(Panel);
            resources.ApplyResources(Scrollable, "Scrollable");
            Scrollable.Name = "Scrollable";
            Scrollable.TabStop = false;
            // 
            // Panel
            // 
            resources.ApplyResources(Panel, "Panel");
            Panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            Panel.ContentImageOffset = new Point(0, 0);
            Panel.Controls.Add(Table);
            Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(Table, "Table");
            Table.Controls.Add(_code, 0, 3);
            Table.Controls.Add(_source, 0, 2);
            Table.Controls.Add(_title, 0, 1);
            Table.Controls.Add(_actionType, 0, 0);
            Table.Name = "Table";
            // 
            // _code
            // 
            resources.ApplyResources(_code, "_code");
            _code.EditMaximumSize = new Size(380, 0);
            _code.Name = "_code";
            // 
            // _source
            // 
            resources.ApplyResources(_source, "_source");
            _source.EditMaximumSize = new Size(380, 0);
            _source.IconTextEditButtonMaximumSize = new Size(0, 0);
            _source.IconTextEditProperties.Image = null;
            _source.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _source.IconTextEditProperties.ReadOnly = true;
            _source.IsButtonVisible = true;
            _source.Name = "_source";
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new Size(380, 0);
            _title.Name = "_title";
            // 
            // _actionType
            // 
            resources.ApplyResources(_actionType, "_actionType");
            _actionType.EditMaximumSize = new Size(380, 0);
            _actionType.IconTextEditButtonMaximumSize = new Size(0, 0);
            _actionType.IconTextEditProperties.Image = null;
            _actionType.IconTextEditProperties.ImageHorizontalAlignment = ImageHorizontalAlignment.Left;
            _actionType.IconTextEditProperties.ReadOnly = true;
            _actionType.IsButtonVisible = true;
            _actionType.Name = "_actionType";
            // 
            // ManageAccessControlDoorActionDetailView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(Scrollable);
            Name = "ManageAccessControlDoorActionDetailView";
            Scrollable.ResumeLayout(false);
            Scrollable.PerformLayout();
            ((ISupportInitialize)Panel).EndInit();
            Panel.ResumeLayout(false);
            Panel.PerformLayout();
            Table.ResumeLayout(false);
            Table.PerformLayout();
            ((ISupportInitialize)_source.IconTextEditProperties).EndInit();
            ((ISupportInitialize)_title.TextEditProperties).EndInit();
            ((ISupportInitialize)_actionType.IconTextEditProperties).EndInit();
            ResumeLayout(false);
        }

        #endregion Component Designer
    }
}
