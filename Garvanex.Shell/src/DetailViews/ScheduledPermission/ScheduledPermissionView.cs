/*
 * Hosts a scheduled permission with two pages, details and temporary permissions. Each page pairs
 * a view factory with a view-model factory. The view attaches a ScheduledPermissionViewModel whose
 * page registrations use the same page types.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.ScheduledPermission
{
	public class ScheduledPermissionView : CsObjectView
	{
		private IContainer components;

		public ScheduledPermissionView()
		{
			InitializeComponent();
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Resources.Caption_Details,
				ImageType = ImageType.DetailSection_32x32,
				ViewGenerator = vm => new ViewWrapper { View = new ScheduledPermissionDetailView { ViewModel = vm }, Caption = Resources.Caption_Details },
				ViewModelGenerator = () => new ScheduledPermissionDetailViewModel(),
			});
			ViewInfos.Add(PageViewType.TemporaryPermissions, new ViewInfo
			{
				Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Permissions,
				ImageType = ImageType.AccessRight_32x32,
				ViewGenerator = vm => new ViewWrapper { View = new ScheduledPermissionPermissionsView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm }, Caption = Resources.EventView_Caption },
				ViewModelGenerator = () => new ScheduledPermissionPermissionsViewModel(),
			});
			ViewModel = new ScheduledPermissionViewModel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Designer components are released only on explicit disposal, before the base
				// control cleans up.
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style setup that only sets scaling and the control name.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			Name = "ScheduledPermissionView";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
