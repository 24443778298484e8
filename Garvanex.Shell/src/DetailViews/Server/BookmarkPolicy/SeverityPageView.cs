/*
 * Page that lays out a severity table, a splitter and an editor, and connects them to one page
 * view model. When a view model is bound, the page hands its table and editor sub-models to the
 * two child views. When it is unbound, it detaches them and clears the page's control bindings.
 * The splitter is shown only while the editor is visible.
 */
using System;
using System.ComponentModel;
using Garvanex.Controls.Controls;
using Garvanex.Views;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Controls.Grids.CustomGrid;
using Garvanex.Controls.Grids.Helpers;
using CentralServer;
using Garvanex.Infrastructure.Tools;
using Garvanex.Infrastructure.Validation;
using Garvanex.Controls;
using System.Drawing;
using Garvanex.Controls.Grids;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	public class SeverityPageView : GarvanexXtraView
	{
		private System.ComponentModel.IContainer components;

		private SeverityEditorView _editorView;

		private GarvanexSplitterControl _splitter;

		private SeverityTableView _tableView;

		public SeverityPageView()
		{
			this.InitializeComponent();
			this._editorView.VisibleChanged += new EventHandler(this._editorView_VisibleChanged);
			base.ViewModelBinding += new System.EventHandler(this.IndicatorStatesPageView_ViewModelBinding);
			base.ViewModelUnbinding += new System.EventHandler(this.IndicatorStatesPageView_ViewModelUnbinding);
		}

		/// <summary>
		/// Keeps the splitter in step with the editor, so no empty divider is left when the editor
		/// is hidden.
		/// </summary>
		private void _editorView_VisibleChanged(object sender, EventArgs e)
		{
			this._splitter.Visible = this._editorView.Visible;
		}

		private void IndicatorStatesPageView_ViewModelBinding(object sender, EventArgs e)
		{
			// Direct cast: binding any other view model type throws InvalidCastException here.
			SeverityPageViewModel viewModel = (SeverityPageViewModel)base.ViewModel;
			this._tableView.ViewModel = viewModel.TableViewModel;
			this._editorView.ViewModel = viewModel.EditorViewModel;
		}

		private void IndicatorStatesPageView_ViewModelUnbinding(object sender, EventArgs e)
		{
			// Child views are detached before the bindings are cleared, so they stop referring to
			// the old page model.
			this._tableView.ViewModel = null;
			this._editorView.ViewModel = null;
			base.ControlBindings.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SeverityPageView));
			this._splitter = new GarvanexSplitterControl();
			this._tableView = new SeverityTableView();
			this._editorView = new SeverityEditorView();
			this.SuspendLayout();
			resources.ApplyResources(this._splitter, "_splitter");
			this._splitter.Name = "_splitter";
			this._splitter.TabStop = false;
			resources.ApplyResources(this._tableView, "_tableView");
			this._tableView.Name = "_tableView";
			resources.ApplyResources(this._editorView, "_editorView");
			this._editorView.Name = "_editorView";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this._tableView);
			base.Controls.Add(this._splitter);
			base.Controls.Add(this._editorView);
			base.Name = "IndicatorStatesPageView";
			this.ResumeLayout(false);
		}
	}
}
