/*
 * Edits an organization's title in one text box. A view model is assigned through ViewModel, and
 * OnLoad then binds the box's TextEdit to its Title and attaches an error display fed by the same
 * view model.
 */
using Garvanex.Controls.Helpers;
using Garvanex.Infrastructure.Bindings;
using System;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Organization
{
	public partial class OrganizationDetailView : DetailPageView, IView
	{
		private OrganizationDetailViewModel _viewModel;

		public OrganizationDetailView()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The setter casts, so any value other than an OrganizationDetailViewModel (or null)
		/// throws InvalidCastException. It must be assigned before the view loads, because OnLoad
		/// reads it.
		/// </summary>
		public override object ViewModel
		{
			get { return _viewModel; }
			set
			{
				_viewModel = (OrganizationDetailViewModel)value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			BindViewModel();

			// The error manager is created after binding, with the view model as its data source,
			// so a failing Title rule shows on the bound editor.
			var dxErrorManager = new DxPropertyErrorManager(this) { DataSource = _viewModel };

			DxBiningUtils.SetupErrorProvider(_titleDetailedTextbox.TextEdit, dxErrorManager);
		}

		private void BindViewModel()
		{
			ControlBindings.AddBinding(_titleDetailedTextbox.TextEdit, x => x.Text, _viewModel, x => x.Title);
		}
	}
}
