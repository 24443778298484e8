/*
 * Lays out four editors in a single table column and binds them to a highlight-on-map view model
 * once one is attached. The constructor builds the controls and subscribes to ViewModelBinding.
 * The handler then binds the action type to the parent ActionViewModel, and the title, target and
 * map row to the attached view model. It also ties each row's button to a command and, last,
 * registers an error manager over the view model. The action type, target and map editors are
 * read-only, so those values change only through their buttons, while the title is typed directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using DevExpress.XtraEditors.Repository;
using static Garvanex.Controls.Helpers.LookupHelpers;
using Globals = Garvanex.Shell.Globals;

namespace Garvanex.Shell.Views.DetailViews.Action;

/// <summary>
/// Form for a highlight-on-map action. The action type field belongs to the parent ActionViewModel;
/// the rest belongs to HighlightOnMapActionDetailViewModel.
/// </summary>
public class HighlightOnMapActionDetailView : DetailView
{
    #region Fields

    private IContainer components;
    private GarvanexTableLayoutPanel _table;
    private GarvanexTextBox _title;
    private GarvanexIconEditBox _target;
    private GarvanexIconEditBox _highlightOn;
    /// <summary>
    /// Protected, unlike the other editors, so a derived view can reach the action type editor.
    /// </summary>
    protected GarvanexIconEditBox _actionType;

    #endregion

    #region Controller

    public HighlightOnMapActionDetailView()
    {
        InitializeComponent();
        // Must follow InitializeComponent, which creates the editor. The prompt shows while no
        // action type is set.
        _actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt =
            Resources.ActionDetailView_BindViewModel_NullValuePrompt;

        // Bindings wait for a view model, which the constructor does not have.
        ViewModelBinding += OnViewModelBinding;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Handles ViewModelBinding. Every binding is made here because each one needs the view model
    /// or its parent. The parent is cast to ActionViewModel at each use, so a parent of another
    /// type throws InvalidCastException.
    /// </summary>
    private void OnViewModelBinding(object sender, System.EventArgs e)
    {
        // Throws if the attached view model is of another type.
        var viewModel = (HighlightOnMapActionDetailViewModel)ViewModel;

        // Shows the enum display name instead of the raw value.
        ControlBindings.AddBinding(
            _actionType.GarvanexIconTextEditButton.IconTextEdit,
            x => x.EditValue,
            (ActionViewModel)viewModel.ParentViewModel,
            x => x.ActionType,
            x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)
        );

        // The action type editor is read-only, so this button running the parent's
        // SelectActionTypeCommand is the only way to change the type from this form.
        ControlBindings.AddCommandBinding(
            _actionType.GarvanexIconTextEditButton.SimpleButton,
            ((ActionViewModel)viewModel.ParentViewModel).SelectActionTypeCommand
        );

        // Title is updated as the text changes, not only when the editor loses focus.
        ControlBindings.AddBinding(
            _title.TextEdit,
            x => x.EditValue,
            viewModel,
            x => x.Title,
            whenModelIsUpdating: DataSourceUpdateMode.OnPropertyChanged
        );

        // Binds the target editor to the int TargetId through BindResourceId rather than a plain
        // value binding.
        ControlBindings.BindResourceId<HighlightOnMapActionDetailViewModel, int>(_target.GarvanexIconTextEditButton.IconTextEdit,
            viewModel, x => x.TargetId);

        // A new target comes only from ChangeTargetCommand, since the editor itself cannot be
        // typed into.
        ControlBindings.AddCommandBinding(
            _target.GarvanexIconTextEditButton.SimpleButton,
            viewModel.ChangeTargetCommand
        );

        // The editor is read-only. The map title and image are display only and change through the
        // button's command.
        ControlBindings.AddOneWayBinding(
            _highlightOn.GarvanexIconTextEditButton.IconTextEdit,
            x => x.Text,
            viewModel,
            x => x.MapTitle
        );

        // The image goes into the same editor as the map title and is likewise one-way, so the
        // editor never writes back to MapImage.
        ControlBindings.AddOneWayBinding(
            _highlightOn.GarvanexIconTextEditButton.IconTextEdit,
            x => x.Image,
            viewModel,
            x => x.MapImage
        );

        // The map row's button is bound to the view model's ChangeVideoWallCommand.
        ControlBindings.AddCommandBinding(
            _highlightOn.GarvanexIconTextEditButton.SimpleButton,
            viewModel.ChangeVideoWallCommand
        );

        // Registered after all bindings. Its DataSource is the attached view model, the object
        // every binding here except the action type reads from.
        ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
    }

    #endregion

    #region `Component Designer generated code

    /// <summary> 
    /// Clean any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // When components is null there is nothing of its own to release, but base.Dispose below
        // still runs in every case.
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HighlightOnMapActionDetailView));
        this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
        this._actionType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._highlightOn = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._target = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._table.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._highlightOn.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
        this.SuspendLayout();
        // 
        // _table
        // 
        resources.ApplyResources(this._table, "_table");
        this._table.Controls.Add(this._actionType, 0, 0);
        this._table.Controls.Add(this._highlightOn, 0, 3);
        this._table.Controls.Add(this._target, 0, 2);
        this._table.Controls.Add(this._title, 0, 1);
        this._table.LineColor = System.Drawing.Color.Empty;
        this._table.LineWidth = 0F;
        this._table.Name = "_table";
        // 
        // _actionType
        // 
        resources.ApplyResources(this._actionType, "_actionType");
        this._actionType.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._actionType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
        this._actionType.IconTextEditProperties.Image = null;
        this._actionType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Default;
        this._actionType.IconTextEditProperties.ReadOnly = true;
        this._actionType.IsButtonVisible = true;
        this._actionType.Name = "_actionType";
        // 
        // _highlightOn
        // 
        resources.ApplyResources(this._highlightOn, "_highlightOn");
        this._highlightOn.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._highlightOn.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
        this._highlightOn.IconTextEditProperties.Image = null;
        this._highlightOn.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Default;
        this._highlightOn.IconTextEditProperties.ReadOnly = true;
        this._highlightOn.IsButtonVisible = true;
        this._highlightOn.Name = "_highlightOn";
        // 
        // _target
        // 
        resources.ApplyResources(this._target, "_target");
        this._target.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._target.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
        this._target.IconTextEditProperties.Image = null;
        this._target.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Default;
        this._target.IconTextEditProperties.ReadOnly = true;
        this._target.IsButtonVisible = true;
        this._target.Name = "_target";
        // 
        // _title
        // 
        resources.ApplyResources(this._title, "_title");
        this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._title.Name = "_title";
        // 
        // HighlightOnMapActionDetailView
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._table);
        this.Name = "HighlightOnMapActionDetailView";
        this._table.ResumeLayout(false);
        this._table.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._highlightOn.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
