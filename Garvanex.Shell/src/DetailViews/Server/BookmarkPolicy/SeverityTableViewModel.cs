/*
 * Grid view model for severity rows that keeps a reference to its owning page view model.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Views.Grids;


namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	public class SeverityTableViewModel : GridViewModel<SeverityTableItem>
	{
		/// <summary>
		/// Passes a null list to the base; the Items collection comes from the base class.
		/// </summary>
		public SeverityTableViewModel(SeverityPageViewModel severityPageViewModel) : base((BindingList<SeverityTableItem>)null)
		{
			SeverityPageViewModel = severityPageViewModel;
		}

		public SeverityPageViewModel SeverityPageViewModel { get; }
	 }
}
