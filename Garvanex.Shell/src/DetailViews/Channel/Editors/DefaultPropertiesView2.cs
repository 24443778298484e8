/*
 * Shows one or more view-model objects in a property grid and, when exactly one object supplies UI
 * commands, adds a button for each command in a panel below the grid. On binding, the grid gets
 * the objects and is best-fitted, the commands are chosen, and BindCommands rebuilds the buttons.
 * Unbinding clears the grid, the buttons and all control bindings, in that order. The line above
 * the buttons is shown only while at least one button is visible. Through IEditor, Refresh skips
 * reloading while a cell editor is open, and Accept closes that editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors
{
    public class DefaultPropertiesView2 : GarvanexXtraView, IEditor
    {
	#region Fields

	 /// <summary>
	 /// Commands of the single bound object; null when several objects are shown or the object
	 /// provides no commands.
	 /// </summary>
	 private BindingList<UiCommand> _commands;
	#endregion

	#region Constructors

	 public DefaultPropertiesView2()
	 {
	   InitializeComponent();
	   ViewModelBinding += DefaultPropertiesView_ViewModelBinding;
	   ViewModelUnbinding += DefaultPropertiesView_ViewModelUnbinding;
	   // Overrides the designer values, which turn horizontal lines off and the header line on.
	   _propertyGrid.OptionsView.ShowHorzLines = true;
	   _propertyGrid.DefaultUi();
	   _header.DrawLine = false;
	 }
	#endregion

	#region Methods

	 private void _commandPanel_Layout(object sender, LayoutEventArgs e)
	 {
	    // Counts only visible children, so the line hides when every button is hidden even if the
	    // panel still holds them.
	    _bottomLine.Visible = _commandPanel.Controls.OfType<Control>().Count(x => x.Visible) > 0;
	 }

	 private void BindCommands(BindingList<UiCommand> commands)
	 {
	    // Old buttons are removed first, so a call with null leaves the panel empty.
	    _commandPanel.Controls.Clear();

	    if (commands != null)
	    {
		  foreach (var command in commands)
		  {
			// do not use static instance of GarvanexSimpleButton here
			var button = new GarvanexSimpleButton()
			{
			    AllowFocus = true,
			    Image = command.Image,
			    Text = command.Text,
			    GarvanexControlProperties =
			    {
				  UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SkinnedButtonStyleController,
				  ControlStyle = ControlStyleKind.LinkPanelUnHoverButton,
			    },
			    AutoSize = true,
			};
			button.ApplyControlStyle();
			button.ScaleToContainer(this);

			_commandPanel.Controls.Add(button);

			// Ties the button caption to the command's Text, so a renamed command shows its new
			// text.
			ControlBindings.AddBinding(button, x => x.Text, command, x => x.Text, null, null, DataSourceUpdateMode.OnPropertyChanged, false);
			// Links the button to the command, including its enabled state.
			ControlBindings.AddCommandBinding(button, command, BindingOptions.BindEnabledProperty);
		  }
	    }

	    // With no commands, both the panel and its separator line are hidden and take no room in
	    // the table.
	    _bottomLine.Visible = _commandPanel.Visible = _commandPanel.Controls.Count > 0;
	 }

	 private void DefaultPropertiesView_ViewModelBinding(object sender, EventArgs e)
	 {
	    // A multi-selection arrives as an object array, and any other value is wrapped; selecting
	    // three rules gives Length 3, so no commands are shown.
	    var models = ViewModel as object[] ?? new object[] { ViewModel };

	    _propertyGrid.SelectedObjects = models;
	    _propertyGrid.BestFit();

	    IUiCommandsProvider commandsProvider = null;

	    if (models.Length == 1)
	    {
		  // show commands only for single items
		  commandsProvider = models[0] as IUiCommandsProvider;
	    }

	    // Null when the object is not a commands provider; BindCommands then just empties the
	    // panel.
	    _commands = commandsProvider?.UiCommands;
	    BindCommands(_commands);
	 }

	 private void DefaultPropertiesView_ViewModelUnbinding(object sender, EventArgs e)
	 {
	    _propertyGrid.SelectedObjects = null;
	    BindCommands(null);
	    // Runs after BindCommands(null), so the bindings of the removed buttons are dropped too.
	    ControlBindings.Clear();
	 }
	#endregion

	#region IEditor Members

	 void IEditor.Refresh()
	 {
	   // Reloading values while the user types would overwrite the unfinished edit, so an open
	   // editor blocks the refresh.
	   if (_propertyGrid.ActiveEditor != null) return;
	   _propertyGrid.UpdateData();
	 }

	 void IEditor.Accept()
	 {
	    // Closing the open in-place editor posts its pending value to the object.
	    _propertyGrid.CloseEditor();
	 }
	#endregion

	#region Properties

	/// <summary>
	/// Kept out of designer serialization, so the designer never writes the inner grid's settings
	/// into code.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public GarvanexPropertyGridControl GarvanexPropertyGridControl => _propertyGrid;
	#endregion

	#region nDesign generated

	 private System.ComponentModel.IContainer components = null;

	 private GarvanexTableLayoutPanel _table;
	 private GarvanexPropertyGridControl _propertyGrid;
	 private Controls.UserControls.GarvanexViewHeaderControl _header;
	 private Controls.UserControls.GarvanexLine _bottomLine;
	 private GarvanexFlowLayoutPanel _commandPanel;

	 protected override void Dispose(bool disposing)
	 {
	    if (disposing && (components != null)) components.Dispose();
	    base.Dispose(disposing);
	 }

	 private void InitializeComponent()
	 {
	    var resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultPropertiesView2));
	    this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
	    this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
	    this._bottomLine = new Garvanex.Controls.UserControls.GarvanexLine();
	    this._propertyGrid = new Garvanex.Controls.Grids.CustomPropertyGrid.GarvanexPropertyGridControl();
	    this._commandPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
	    this._table.SuspendLayout();
	    this._propertyGrid.BeginInit();
	    this.SuspendLayout();
	    //
	    //_header
	    //
	    resources.ApplyResources(this._header, "_header");
	    //
	    //_header.ControlPanel
	    //
	    resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
	    this._header.ControlPanel.Name = "Panel";
	    this._header.DrawLine = true;
	    this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Plain;
	    this._header.IsFormHeader = false;
	    this._header.Name = "_header";
	    //
	    //_table
	    //
	    resources.ApplyResources(this._table, "_table");
	    this._table.Controls.Add(this._bottomLine, 0, 2);
	    this._table.Controls.Add(this._header, 0, 0);
	    this._table.Controls.Add(this._propertyGrid, 0, 1);
	    this._table.Controls.Add(this._commandPanel, 0, 3);
	    this._table.Name = "_table";
	    //
	    //_bottomLine
	    //
	    resources.ApplyResources(this._bottomLine, "_bottomLine");
	    this._bottomLine.LineWidth = 1;
	    this._bottomLine.Name = "_bottomLine";
	    this._bottomLine.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
	    //
	    //_propertyGrid
	    //
	    this._propertyGrid.AutoGenerateRows = true;
	    resources.ApplyResources(this._propertyGrid, "_propertyGrid");
	    this._propertyGrid.Name = "_propertyGrid";
	    this._propertyGrid.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
	    this._propertyGrid.OptionsView.AutoScaleBands = true;
	    this._propertyGrid.OptionsView.FixedLineWidth = 1;
	    this._propertyGrid.OptionsView.MinRowAutoHeight = 32;
	    this._propertyGrid.OptionsView.ShowHorzLines = false;
	    this._propertyGrid.OptionsView.ShowRootCategories = false;
	    this._propertyGrid.OptionsView.ShowVertLines = false;
	    //
	    //_commandPanel
	    //
	    resources.ApplyResources(this._commandPanel, "_commandPanel");
	    this._commandPanel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.CardButtonPromo;
	    this._commandPanel.Name = "_commandPanel";
	    this._commandPanel.Layout += new System.Windows.Forms.LayoutEventHandler(this._commandPanel_Layout);
	    //
	    //$this
	    //
	    resources.ApplyResources(this, "$this");
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.Controls.Add(this._table);
	    this.Name = "DefaultPropertiesView2";
	    this._table.ResumeLayout(false);
	    this._table.PerformLayout();
	    this._propertyGrid.EndInit();
	    this.ResumeLayout(false);
	 }
	#endregion
    }
}
