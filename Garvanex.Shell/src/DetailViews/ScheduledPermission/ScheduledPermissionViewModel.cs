/*
 * Wraps a scheduled permission for its two pages. New items get default times and auto-delete.
 * Loading forwards the object to each page view model that can take it.
 */
using System;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.ScheduledPermission
{
	public class ScheduledPermissionViewModel : CSObjectViewModel<CentralServer.ScheduledPermission>
	{
		public ScheduledPermissionViewModel() : base()
		{
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
			// For an existing permission the page is always visible, but enabled only once both
			// ids are non-zero. For a new one it is always enabled, but shown only once both are
			// chosen.
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.TemporaryPermissions)
			{
				IsVisibleDelegate = () => !CsObject.IsNew() || (Details?.ResourceId != 0 && Details?.RecipientId != 0),
				IsEnabledDelegate = () => CsObject.IsNew() || (Details?.ResourceId != 0 && Details?.RecipientId != 0)
			});
		}

		public ScheduledPermissionDetailViewModel Details => (ScheduledPermissionDetailViewModel)PageViewModelInfos[PageViewType.Details]?.ViewModel;
		public ScheduledPermissionPermissionsViewModel TemporaryPermissions => (ScheduledPermissionPermissionsViewModel)PageViewModelInfos[PageViewType.TemporaryPermissions]?.ViewModel;

		protected override CentralServer.ScheduledPermission GetNewItem()
		{
			var sp = base.GetNewItem();
			// A new permission runs from the start of today to the same time seven days later.
			sp.TimeFrom = ConversionHelpers.FromUiToServerTime(DateTime.Today);
			sp.TimeTo = ConversionHelpers.FromUiToServerTime(DateTime.Today.AddDays(7));
			sp.AutoDelete = true;
			return sp;
		}

		protected override void Load(CentralServer.ScheduledPermission resource)
		{
			base.Load(resource);
			foreach (var kvp in PageViewModelInfos)
			{
				(kvp.Value.ViewModel as ICSObjectPageViewModel)?.Load(CsObject, null);
			}
		}
	}
}
