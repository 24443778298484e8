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

			// The Activator is deferred, so each call builds a fresh detail view and view model
			// rather than one built at construction.
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Garvanex.Shell.Properties.Resources.OrganizationView_Text,
				Image = Garvanex.Shell.Helpers.ImageHelper.GetImage16(ImageType.Organization),
				Activator = () => new ViewWrapper
				{
					View = new OrganizationDetailView
					{
						ViewModel = new OrganizationDetailViewModel()
					},
					Caption = Garvanex.Shell.Properties.Resources.OrganizationView_Caption
				}
			});

			// This registers a Details page, matching the PageViewType.Details key added to
			// ViewInfos above.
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
