/*
 * Builds the map view: layout comes from the class's resources, then the Details page is given its
 * caption, icon and a zero-margin MapDetailView inside a ViewWrapper, and a new MapViewModel is
 * assigned as the view's model.
 */
using System.ComponentModel;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Map
{
	/// <summary>
	/// Exposes only the Details page, whose view model is built fresh by the generator for each
	/// view.
	/// </summary>
	public class MapView : CsObjectView
	{
		private IContainer components;

		public MapView()
		{
			InitializeComponent();
			ViewInfos.Add(PageViewType.Details, new ViewInfo
			{
				Text = Resources.MapView_Text,
				ImageType = ImageType.DetailSection_32x32,
				ViewGenerator = vm => new ViewWrapper { View = new MapDetailView { Margin = new System.Windows.Forms.Padding(0), ViewModel = vm }, Caption = Resources.MapView_Caption },
				ViewModelGenerator = () => new MapDetailViewModel(),
			});

			var vmf = new MapViewModel();
			ViewModel = vmf;
		}

		/// <summary>
		/// Only an explicit Dispose releases the components container, and the base class is
		/// disposed after it in every case.
		/// </summary>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapView));
			SuspendLayout();
			resources.ApplyResources(this, "$this");
			Name = "MapView";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
