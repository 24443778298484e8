/*
 * Lays out six editors in a single table column for a popup-object action and binds them once a
 * view model is attached. The constructor prepares the screen lookup and its manager, which lasts
 * as long as the view. The ViewModelBinding handler binds the action type to the parent
 * ActionViewModel, binds title, target, video wall, screen and viewport to the popup view model,
 * and ties each picker button to a command. The screen picker is visible only while VideoWallId is
 * non-zero, and its list comes from the view model's Screens. The handler ends by writing three
 * editors' captions into the view model's FieldNames.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.BaseUserControls;
using Garvanex.Controls.Editors.CustomIconTextEdit;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;
using DevExpress.XtraEditors.Repository;
using static Garvanex.Controls.Helpers.LookupHelpers;
using Globals = Garvanex.Shell.Globals;

namespace Garvanex.Shell.Views.DetailViews.Action;

/// <summary>
/// Form for a popup-object action. Besides target and video wall, it picks a screen of that wall
/// and a viewport.
/// </summary>
public class PopupObjectActionDetailView : DetailView
{
    #region Fields

    private readonly RepositoryItemLookUpEditManager _screenIndexManager;
    private IContainer components;
    private GarvanexTableLayoutPanel _table;
    private GarvanexTextBox _title;
    private GarvanexIconEditBox _target;
    private GarvanexIconEditBox _videoWall;
    /// <summary>
    /// Lookup editor whose list is Screens and whose value is ScreenDisplayIndex.
    /// </summary>
    private GarvanexLookupEditBox _screenIndex;
    private GarvanexTextBox _viewPortIndex;
    /// <summary>
    /// Protected, unlike the other editors, so a derived view can reach the action type editor.
    /// </summary>
    protected GarvanexIconEditBox _actionType;

    #endregion

    #region Controller

    public PopupObjectActionDetailView()
    {
        InitializeComponent();
        // Prompt shown while no action type is set. It must come after InitializeComponent, which
        // creates the editor.
        _actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt =
            Resources.ActionDetailView_BindViewModel_NullValuePrompt;

        // Formats the lookup's Properties for entry before the manager below wraps that same
        // Properties object.
        _screenIndex.LookUpEdit.Properties.FormatForLookupEntry();
        // Created once per view and kept for BindLookupEditSource when the view model is attached.
        _screenIndexManager = new RepositoryItemLookUpEditManager(_screenIndex.LookUpEdit.Properties);
        // HandleEmpty and HandleNotInList run before the NotInList subscription that follows.
        _screenIndexManager.HandleEmpty();
        _screenIndexManager.HandleNotInList();
        // A screen index missing from the list is shown as its own number instead of a blank; a
        // null value gives null text.
        _screenIndexManager.NotInList += (sender, e) =>
        {
            // For example, a ScreenDisplayIndex of 5 with no matching entry in Screens displays as
            // the text "5".
            e.DisplayText = e.Value?.ToString();
        };

        ViewModelBinding += OnViewModelBinding;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Handles ViewModelBinding; all bindings wait for it because they need the view model. Each
    /// use of the parent casts it to ActionViewModel, so a parent of another type throws
    /// InvalidCastException.
    /// </summary>
    private void OnViewModelBinding(object sender, System.EventArgs e)
    {
        // Throws if the attached view model is of another type.
        var viewModel = (PopupObjectActionDetailViewModel)ViewModel;

        // Action type is edited on the parent ActionViewModel and shown by its enum display name.
        ControlBindings.AddBinding(
            _actionType.GarvanexIconTextEditButton.IconTextEdit,
            x => x.EditValue,
            (ActionViewModel)viewModel.ParentViewModel,
            x => x.ActionType,
            x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)
        );

        // The action type editor is read-only, so this button running SelectActionTypeCommand is
        // the form's only way to change the type.
        ControlBindings.AddCommandBinding(
            _actionType.GarvanexIconTextEditButton.SimpleButton,
            ((ActionViewModel)viewModel.ParentViewModel).SelectActionTypeCommand
        );

        // Title is pushed to the view model as the text changes, not only when focus leaves.
        ControlBindings.AddBinding(
            _title.TextEdit,
            x => x.EditValue,
            viewModel,
            x => x.Title,
            whenModelIsUpdating: DataSourceUpdateMode.OnPropertyChanged
        );

        // Binds the target editor to the int TargetId through BindResourceId rather than a plain
        // value binding.
        ControlBindings.BindResourceId<PopupObjectActionDetailViewModel, int>(_target.GarvanexIconTextEditButton.IconTextEdit,
            viewModel, x => x.TargetId);

        // The editor cannot be typed into, so ChangeTargetCommand is the only way to pick a
        // target.
        ControlBindings.AddCommandBinding(
            _target.GarvanexIconTextEditButton.SimpleButton,
            viewModel.ChangeTargetCommand
        );

        // Same pattern as the target: the video wall editor shows the resource for the int
        // VideoWallId.
        ControlBindings.BindResourceId<PopupObjectActionDetailViewModel, int>(_videoWall.GarvanexIconTextEditButton.IconTextEdit,
            viewModel, x => x.VideoWallId);

        // A new wall is chosen only through ChangeVideoWallCommand, and that new VideoWallId also
        // drives the screen picker's visibility below.
        ControlBindings.AddCommandBinding(
            _videoWall.GarvanexIconTextEditButton.SimpleButton,
            viewModel.ChangeVideoWallCommand
        );

        // Need to toggle visibility of screenIndex
        ControlBindings.AddActionBinding(this, viewModel, x => x.VideoWallId, (view, model) =>
        {
            // VideoWallId is an int, so 0 means no wall is chosen and the screen picker is hidden.
            view._screenIndex.Visible = model.VideoWallId != default;
        });

        // The list is attached before the value binding; values not in Screens go through the
        // NotInList handler set in the constructor.
        _screenIndexManager.BindLookupEditSource(viewModel.Screens);
        // OnPropertyChanged writes the picked screen to ScreenDisplayIndex at once rather than on
        // leaving the editor.
        ControlBindings.AddBinding(_screenIndex.LookUpEdit,
            x => x.EditValue,
            viewModel,
            x => x.ScreenDisplayIndex,
            whenModelIsUpdating: DataSourceUpdateMode.OnPropertyChanged
            );

        // Free text bound to ViewPortId as the text changes.
        ControlBindings.AddBinding(_viewPortIndex.TextEdit,
            x => x.EditValue,
            viewModel,
            x => x.ViewPortId,
            whenModelIsUpdating: DataSourceUpdateMode.OnPropertyChanged
        );

        // Registered after all bindings, with the attached view model as its DataSource.
        ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });

        // Registers the on-screen captions under property names so the view model can name these
        // fields by their captions.
        viewModel.FieldNames[nameof(PopupObjectActionDetailViewModel.VideoWallId)] = _videoWall.Caption;
        // Same mapping for the screen picker.
        viewModel.FieldNames[nameof(PopupObjectActionDetailViewModel.ScreenDisplayIndex)] = _screenIndex.Caption;
        // Same mapping for the viewport text box.
        viewModel.FieldNames[nameof(PopupObjectActionDetailViewModel.ViewPortId)] = _viewPortIndex.Caption;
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupObjectActionDetailView));
        this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
        this._actionType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._viewPortIndex = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._screenIndex = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
        this._videoWall = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._target = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
        this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
        this._table.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._viewPortIndex.TextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._videoWall.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
        this.SuspendLayout();
        // 
        // _table
        // 
        resources.ApplyResources(this._table, "_table");
        this._table.Controls.Add(this._actionType, 0, 0);
        this._table.Controls.Add(this._viewPortIndex, 0, 5);
        this._table.Controls.Add(this._screenIndex, 0, 4);
        this._table.Controls.Add(this._videoWall, 0, 3);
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
        // _viewPortIndex
        // 
        resources.ApplyResources(this._viewPortIndex, "_viewPortIndex");
        this._viewPortIndex.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._viewPortIndex.Name = "_viewPortIndex";
        // 
        // _screenIndex
        // 
        resources.ApplyResources(this._screenIndex, "_screenIndex");
        this._screenIndex.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._screenIndex.Name = "_screenIndex";
        // 
        // _videoWall
        // 
        resources.ApplyResources(this._videoWall, "_videoWall");
        this._videoWall.EditMaximumSize = new System.Drawing.Size(380, 0);
        this._videoWall.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
        this._videoWall.IconTextEditProperties.Image = null;
        this._videoWall.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Default;
        this._videoWall.IconTextEditProperties.ReadOnly = true;
        this._videoWall.IsButtonVisible = true;
        this._videoWall.Name = "_videoWall";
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
        // PopupObjectActionDetailView
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._table);
        this.Name = "PopupObjectActionDetailView";
        this._table.ResumeLayout(false);
        this._table.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._viewPortIndex.TextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._videoWall.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
