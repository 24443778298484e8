/*
 * Defines the organization object view. It registers a single Details page whose view and view
 * model are produced by generator lambdas, and it attaches an OrganizationViewModel that supplies
 * organization items.
 */
using CentralServer;
using Garvanex.Views;
using System;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.Organization
{
	public class OrganizationView : CsObjectView
	{
		private System.ComponentModel.IContainer components = null;

		public OrganizationView()
		{
			InitializeComponent();

			// The generators are deferred, so the detail view and its view model are built when the
			// page is first needed rather than at construction.
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Garvanex.Shell.Properties.Resources.OrganizationView_Text,
				ImageType = ImageType.Organization,
				ViewGenerator = vm => new ViewWrapper
				{
					View = new OrganizationDetailView
					{
						ViewModel = vm
					},
					Caption = Garvanex.Shell.Properties.Resources.OrganizationView_Caption
				},
				ViewModelGenerator = () => new OrganizationDetailViewModel()
			});

			// Set after the Details ViewInfo is added, so the page description already exists when
			// the view model is attached.
			ViewModel = new OrganizationViewModel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OrganizationView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "OrganizationView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
