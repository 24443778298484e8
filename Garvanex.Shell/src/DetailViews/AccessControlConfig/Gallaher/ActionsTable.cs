/*
 * Grid view model over action rows; the optional item list is handed to the base.
 */
using Garvanex.Views.Grids;
using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher {
	public class ActionsTable : BaseGridViewModel<ActionGridItem> {
		public ActionsTable(BindingList<ActionGridItem> items = null) : base(items) {
		}
	}
}
