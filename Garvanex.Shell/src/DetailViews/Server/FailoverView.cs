/*
 * Shows a single drop-down for picking the server's failover cluster and binds it to
 * FailoverViewModel. The list of choices comes one way from FailoverClusters, and the chosen
 * entry's id is bound both ways to FailoverClusterId.
 */
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows a <see cref="FailoverViewModel"/>: a drop-down of the failover clusters.
	/// </summary>
	public class FailoverView : DetailView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexLookupEditBox _failoverCluster;

		public FailoverView()
		{
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			// The edit part is capped at 320 wide.
			_failoverCluster = new GarvanexLookupEditBox { Name = "_failoverCluster", Caption = Resources.FailoverView_FailoverCluster_Caption, AutoSize = true, EditMaximumSize = new Size(320, 0) };
			// Both helpers prepare the lookup's properties before any data arrives.
			_failoverCluster.LookUpEdit.Properties.DefaultUi();
			_failoverCluster.LookUpEdit.Properties.FormatForLookupEntry();
			_table.Controls.Add(_failoverCluster, 0, 0);
			Controls.Add(_table);
			Name = "FailoverView";
			Size = new Size(520, 120);
			ViewModelType = typeof(FailoverViewModel);
		}

		protected override void BindViewModel()
		{
			var model = (FailoverViewModel)ViewModel;
			// The choices first, so the bound id finds its entry.
			ControlBindings.AddOneWayBinding(_failoverCluster.LookUpEdit.Properties, x => x.DataSource, model, x => x.FailoverClusters,
				x => (object)x);
			// The list arrives cast to object to match the type of DataSource. This two-way
			// binding writes a new choice into the view model right away.
			ControlBindings.AddBinding(_failoverCluster.LookUpEdit, x => x.EditValue, model, x => x.FailoverClusterId,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
		}
	}
}
