/*
 * Hosts the layout template editor as a details page and supplies new templates that already hold
 * a 2 × 2 layout. The view model factory creates the detail view and a view model bound to that
 * view's controller. The view factory then reuses that captured view, so it must run after the
 * view model factory.
 */
using System.Windows.Forms;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.LayoutTemplate.Rendering.DirectWrite;
using Garvanex.Views;
using CentralServer;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.LayoutTemplate
{
	public partial class LayoutTemplateView : CsObjectView
	{
		public LayoutTemplateView()
		{
			InitializeComponent();

			// Shared by both factories; it stays null until ViewModelGenerator has run.
			LayoutTemplateDetailView layoutTemplateDetailView = null;
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Resources.LayoutTemplateView_Text,
				ImageType = Garvanex.ImageType.Edit,
				ViewGenerator = vm =>
				{
					layoutTemplateDetailView.ViewModel = vm;
					return new ViewWrapper
					{
						View = layoutTemplateDetailView,
						Caption = Resources.LayoutTemplateView_Caption
					};
				},
				ViewModelGenerator = () =>
				{
					layoutTemplateDetailView = new LayoutTemplateDetailView();
					return new LayoutTemplateDetailViewModel(layoutTemplateDetailView.LayoutTemplateController);
				}
			});

			ViewModel = new LayoutTemplateViewModel();
		}
	}

	public class LayoutTemplateViewModel : ResourceViewModel<CentralServer.LayoutTemplate>
	{
		public LayoutTemplateViewModel()
			: base(DatabaseType.SystemDatabase)
		{
			PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
		}

		protected override CentralServer.LayoutTemplate GetNewItem()
		{
			CentralServer.LayoutTemplate resource = base.GetNewItem();

			// The default template is 2 × 2, with four quarter viewports given as fractions; Load
			// turns them into cells (0,0), (1,0), (0,1) and (1,1), each one cell in size.
			resource.RowCount = 2;
			resource.ColumnCount = 2;
			resource.SetScreens(new System.Collections.Generic.List<LayoutViewPort>
				()
			{
				new LayoutViewPort
				{
					Rect = new System.Windows.Rect
						(
						0,
						0,
						.5,
						.5)
				},
				new LayoutViewPort
				{
					Rect = new System.Windows.Rect
						(
						.5,
						0,
						.5,
						.5)
				},
				new LayoutViewPort
				{
					Rect = new System.Windows.Rect
						(
						0,
						.5,
						.5,
						.5)
				},
				new LayoutViewPort
				{
					Rect = new System.Windows.Rect
						(
						.5,
						.5,
						.5,
						.5)
				},
			});

			return resource;
		}
	}
}
