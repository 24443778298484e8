/*
 * Outer view model for an event condition in the configuration database, with a Details page that
 * can be prefilled with a server.
 */
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	public class EventConditionViewModel : ResourceViewModel<CentralServer.EventCondition>
	{
		#region Constructors

		public EventConditionViewModel() : base(DatabaseType.Configuration)
		{
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
		}

		#endregion

		#region Methods

		protected override void PrefillFromContext()
		{
			base.PrefillFromContext();
			// Prefills only when there is a context with no Source; the server id is then taken
			// from the context, or 0 when it has no server.
			if (Context == null || Context.Source != null)
			{
				return;
			}

			((EventConditionDetailViewModel)PageViewModelInfos[PageViewType.Details].ViewModel).ServerId = Context.Server?.Id ?? 0;
		}

		#endregion
	}
}
