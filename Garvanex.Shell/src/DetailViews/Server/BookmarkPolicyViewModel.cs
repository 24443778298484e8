using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Server page of the bookmark policy: the colour of each bookmark severity. The colours live in
	/// the system's policy object, which is read from the session cache and written back with the
	/// server when it changed.
	/// </summary>
	[View(typeof(BookmarkPolicyView))]
	public class BookmarkPolicyViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
	{
		private Policies _policies;

		public BookmarkPolicyViewModel()
		{
			SeverityPage = new SeverityPageViewModel();
			RegisterSubModel(() => SeverityPage);
		}

		public SeverityPageViewModel SeverityPage { get; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Policies });
			_policies = Globals.CurrentSession.DataReader.GetCache<Policies>().Values.FirstOrDefault();

			// Without a policy object the defaults are shown; saving then creates the object.
			var policy = _policies?.GetBookmarkPolicy() ?? new ServerBookmarkPolicy();
			SeverityPage.Severities = policy.SeverityColors;
			SeverityPage.Load();
			ResetChanges();
			Update();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			if (!SeverityPage.IsChanged)
				return;

			SeverityPage.Save();
			var policies = _policies?.CloneEx() ?? new Policies
			{
				Id = Globals.CurrentSession.IdGenerator.GetNextId(),
				Title = nameof(Policies)
			};
			policies.SetBookmarkPolicy(new ServerBookmarkPolicy { SeverityColors = SeverityPage.Severities });
			request.UpdateRequestObjects.Add(policies.ToUpdateRequestObject());
		}
	}
}
