/*
 * Registers the Details page for an event condition: its text, icon, a generator that places an
 * EventConditionDetailView with no margin around a given page view model, and a factory for that
 * view model, then attaches an EventConditionViewModel.
 */
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	public partial class EventConditionView : CsObjectView
	{
		#region Constructors

		public EventConditionView()
		{
			InitializeComponent();
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Resources.EventConditionView_Text,
				ImageType = ImageType.EventCondition16,
				ViewGenerator = vm => new ViewWrapper
				{
					View = new EventConditionDetailView { Margin = new Padding(0), ViewModel = vm },
					Caption = Resources.EventConditionView_Caption
				},
				ViewModelGenerator = () => new EventConditionDetailViewModel()
			});
			ViewModel = new EventConditionViewModel();
		}

		#endregion
	}
}
