/*
 * Builds the plugin's two panes on construction: a past-event filter section and a thumbnail
 * search, each a view whose DataContext is its own view model. Before they are built, the current
 * user's face, person, vehicle and LPR attribute lists may be narrowed from an XML settings file.
 * Changes to the view, view model and visibility properties raise change notifications. Dispose
 * releases both panes and, on the explicit path, calls CODHelper.ShutdownCod.
 */
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Views;
using AG.Lib;
using System;
using System.Linq;

namespace DraroDex.Plugins.OSS.ViewModels
{
	public class iAGPluginViewModel : ViewModelBase
	{
		private System.Windows.Visibility _ForensicViewVisibility;

		private System.Windows.Visibility _EventViewVisibility;

		private ThumbnailSearchView _ForensicView;

		private ThumbnailSearchViewModel _SearchViewModel;

		private DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.PastEventFilterSectionViewModel _EventViewModel;

		private DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls.PastEventFilterSectionView _EventView;

		private bool _DisposedValue;

		/// <summary>
		/// Each setter raises the notification on every assignment, even when the value is
		/// unchanged.
		/// </summary>
		public System.Windows.Visibility ForensicViewVisibility
		{
			get
			{
				return this._ForensicViewVisibility;
			}
			set
			{
				this._ForensicViewVisibility = value;
				base.OnPropertyChanged("ForensicViewVisibility");
			}
		}

		public System.Windows.Visibility EventViewVisibility
		{
			get
			{
				return this._EventViewVisibility;
			}
			set
			{
				this._EventViewVisibility = value;
				base.OnPropertyChanged("EventViewVisibility");
			}
		}

		public ThumbnailSearchView ForensicView
		{
			get
			{
				return this._ForensicView;
			}
			set
			{
				this._ForensicView = value;
				base.OnPropertyChanged("ForensicView");
			}
		}

		public ThumbnailSearchViewModel SearchViewModel
		{
			get
			{
				return this._SearchViewModel;
			}
			set
			{
				this._SearchViewModel = value;
				base.OnPropertyChanged("SearchViewModel");
			}
		}

		public DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.PastEventFilterSectionViewModel EventViewModel
		{
			get
			{
				return this._EventViewModel;
			}
			set
			{
				this._EventViewModel = value;
				base.OnPropertyChanged("EventViewModel");
			}
		}

		public DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls.PastEventFilterSectionView EventView
		{
			get
			{
				return this._EventView;
			}
			set
			{
				this._EventView = value;
				base.OnPropertyChanged("EventView");
			}
		}

		/// <summary>
		/// The attribute lists are assigned before Initial creates any child view model.
		/// </summary>
		public iAGPluginViewModel()
		{
			LoadAttbConfig();
			Initial();
		}

		/// <summary>
		/// Returns early with no signed-in user or when the UserAttributesConfig setting is off;
		/// the user's existing lists are then left as they are.
		/// </summary>
		private void LoadAttbConfig()
		{
			if (DraroDexFactory.CurrentUser == null)
			{
				return;
			}
			if (!Utilities.GetDraroDexPluginSetting().UserAttributesConfig)
			{
				return;
			}
			var xmlAttbSettingItem = Utilities.ReadAttbWithXMLFile();
			// An item is kept when it is hidden or checked: a visible, unchecked item is dropped,
			// while a hidden, unchecked one stays. The same list is filtered four times, once per
			// type, and items of any other type end up in no list.
			DraroDexFactory.CurrentUser.AvailableFaceAttributes = xmlAttbSettingItem.Where(x => x.IsVisible == false || x.IsChecked == true)
																						.Where(x => x.Type == DraroDex.Plugins.OSS.Domain.Models.FilterFormDataType.Face)
																						.Select(x => x.Name).ToList();
			DraroDexFactory.CurrentUser.AvailablePeopleAttributes = xmlAttbSettingItem.Where(x => x.IsVisible == false || x.IsChecked == true)
																						.Where(x => x.Type == DraroDex.Plugins.OSS.Domain.Models.FilterFormDataType.Person)
																						.Select(x => x.Name).ToList();
			DraroDexFactory.CurrentUser.AvailableVehicleAttributes = xmlAttbSettingItem.Where(x => x.IsVisible == false || x.IsChecked == true)
																						.Where(x => x.Type == DraroDex.Plugins.OSS.Domain.Models.FilterFormDataType.Vehicle)
																						.Select(x => x.Name).ToList();
			DraroDexFactory.CurrentUser.AvailableLPRAttributes = xmlAttbSettingItem.Where(x => x.IsVisible == false || x.IsChecked == true)
																						.Where(x => x.Type == DraroDex.Plugins.OSS.Domain.Models.FilterFormDataType.LPR)
																						.Select(x => x.Name).ToList();
		}

		private void Initial()
		{
			Utilities.SetPluginLanguage();
			Utilities.LoadLibs();
			// The container owner lists (country, city, company) feed the container filter,
			// the container registration and the CSV import; a missing map file is only logged.
			try
			{
				ContainerMapHelper.LoadContainerMapInformation();
			}
			catch (Exception ex)
			{
				Utilities.WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			// When no user is signed in, the view model receives a null user name.
			this.EventViewModel = new DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.PastEventFilterSectionViewModel(DraroDexFactory.CurrentUser?.UserName);
			// Each view is created after its view model so the DataContext can be set in the
			// initializer.
			this.EventView = new DraroDex.Plugins.OSS.EventMonitorPlugin.Views.Controls.PastEventFilterSectionView
			{
				DataContext = this.EventViewModel
			};
			this.SearchViewModel = new ThumbnailSearchViewModel();
			this.ForensicView = new ThumbnailSearchView
			{
				DataContext = this.SearchViewModel
			};
		}

		/// <summary>
		/// The child views and view models are released on both paths; only an explicit Dispose
		/// (disposing true) calls ShutdownCod.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_DisposedValue)
			{
				this.ForensicView = null;
				this.EventViewModel.Dispose();
				this.EventViewModel = null;
				this.SearchViewModel.Dispose();
				this.SearchViewModel = null;
				this.EventView = null;
				if (disposing)
				{
					CODHelper.ShutdownCod();
				}
			}
			// Set outside the check, so a repeated call skips all the release steps.
			_DisposedValue = true;
		}

		public void Dispose()
		{
			this.Dispose(true);
			// A full collection is forced right after the children are dropped, and finalization
			// is then suppressed.
			GC.Collect();
			GC.SuppressFinalize(this);
		}
	}
}
