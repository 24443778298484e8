/*
 * Hosts the actions page. Once a view model is bound, it wires the refresh button to reload the
 * configuration, gives the page view model to the table and its editor view model to the editor,
 * and shows the warning strip until configuration arrives. Header search text goes to the table.
 */
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using System;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher {
	public partial class ActionsPageView : GarvanexXtraView {


		public ActionsPageView() {
			this.InitializeComponent();
			this.ViewModelType = typeof(ActionsPageViewModel);
			ViewModelBinding += ActionsPageView_ViewModelBinding;

			this._header.SearchControl.SearchTextChanged += SearchControl_SearchTextChanged;
			_editor.VisibleChanged += _editor_VisibleChanged;
		}
		private void _editor_VisibleChanged(object sender, EventArgs e) {
			// The splitter only matters beside the editor, so it follows the editor's visibility.
			_splitter.Visible = _editor.Visible;
		}
		private void ActionsPageView_ViewModelBinding(object sender, EventArgs e) {
			ActionsPageViewModel pageViewModel = (ActionsPageViewModel)this.ViewModel;

			this.ControlBindings.AddCommandBinding(this._refresh, pageViewModel, x => x.ReloadConfigurationCommand);

			this._eventsTableView.ViewModel = this.ViewModel;
			this._editor.ViewModel = pageViewModel.EditorViewModel;
			// Registered with the bindings so the editor is detached from its view model when
			// those bindings are disposed.
			ControlBindings.Register(new DisposeAction(() => {
				this._eventsTableView.ViewModel = this.ViewModel;
				this._editor.ViewModel = null;
			}));

			// Inverted, so the warning strip shows only while IsConfigurationReceived is false.
			this.ControlBindings.AddOneWayBinding(this._warning, x => x.Visible, pageViewModel, x => x.IsConfigurationReceived, x => !x);
			this.ControlBindings.AddOneWayBinding(this._warningLabel, x => x.Text, pageViewModel, x => x.Warning);
		}

		private void SearchControl_SearchTextChanged(object sender, SearchTextChangedEventArgs e) {
			_eventsTableView.Search(e.SearchString);
		}

	}
}
