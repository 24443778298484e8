/*
 * Hosts a SeverityPageView that fills the whole view and hands it the SeverityPage part of
 * BookmarkPolicyViewModel whenever this view is bound. The nested view does its own binding, and
 * this class only passes the child view model in and takes it out again.
 */
using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="BookmarkPolicyViewModel"/>: the severity table with its colour editor.
	/// </summary>
	public class BookmarkPolicyView : GarvanexXtraView
	{
		private readonly SeverityPageView _severityPage;

		public BookmarkPolicyView()
		{
			_severityPage = new SeverityPageView { Name = "_severityPage", Dock = DockStyle.Fill };
			Controls.Add(_severityPage);
			Name = "BookmarkPolicyView";
			ViewModelType = typeof(BookmarkPolicyViewModel);

			ViewModelBinding += BookmarkPolicyView_ViewModelBinding;
			ViewModelUnbinding += BookmarkPolicyView_ViewModelUnbinding;
		}

		private void BookmarkPolicyView_ViewModelBinding(object sender, EventArgs e)
		{
			_severityPage.ViewModel = ((BookmarkPolicyViewModel)ViewModel).SeverityPage;
		}

		private void BookmarkPolicyView_ViewModelUnbinding(object sender, EventArgs e)
		{
			// Setting null detaches the nested page, so it stops holding the previous child view
			// model.
			_severityPage.ViewModel = null;
		}
	}
}
