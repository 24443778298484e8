using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Views.Common.Folders;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.TableViews
{
	/// <summary>
	/// CS3 configuration table view model (VMS) filtered by folders (<see cref="IFolderFilter"/>).
	/// </summary>
	public abstract class ConfigurationFolderFilterCsObjectTableViewModel<T> : ConfigurationCsObjectTableViewModel<T>, IFolderFilter
		where T : class, IBaseCsObjectTableItem
	{
		private HashSet<int> _folderIds;

		/// <summary>
		/// A null array removes folder filtering so every item passes; a non-null empty array hides
		/// every item. The ids are copied into a set, so later changes to the caller's array have
		/// no effect.
		/// </summary>
		void IFolderFilter.SetFolders(int[] folderIds, bool shouldRefresh)
		{
			_folderIds = folderIds == null ? null : new HashSet<int>(folderIds);
			// Passing false lets a caller set folders and search together and refresh only once.
			if (shouldRefresh)
				RefreshFilters();
		}

		public override void ConfigureServices(ViewType viewType, System.IServiceProvider appServiceProvider)
		{
			base.ConfigureServices(viewType, appServiceProvider);

			// Without this registration, there is a possibility that appServiceProvider contains another instance of IFolderFilter and the folder filter won't work correctly.
			ServiceProvider.RegisterService(typeof(IFolderFilter), this); 
		}

		protected override bool GetItemVisible(T item)
		{
			if (_folderIds == null)
				return true;

			// Visibility is decided by the folder id of the wrapped object, and only exact matches
			// pass.
			int id = FolderHelper.GetFolderId(item.CsObject);
			return _folderIds.Contains(id);
		}
	}
}
