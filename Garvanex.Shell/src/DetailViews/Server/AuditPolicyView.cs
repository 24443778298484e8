/*
 * Shows the audit retention period and one check box for each event type of the bound view model.
 * The check boxes are created in BindViewModel, each bound to its item's IsAudited.
 * UnbindViewModel disposes them, so the panel holds only the boxes of the current view model.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server
{
	/// <summary>
	/// Shows an <see cref="AuditPolicyViewModel"/>: the retention period and a check box for each
	/// kind of event, built when the view model is bound.
	/// </summary>
	public class AuditPolicyView : GarvanexXtraView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexTextBox _retentionDays;
		private readonly GarvanexLabel _eventTypesCaption;
		private readonly FlowLayoutPanel _eventTypes;

		public AuditPolicyView()
		{
			// The bottom padding is 0 here and the event panel's top padding is 0, so the two meet
			// without a double gap.
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(12, 12, 12, 0) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_retentionDays = new GarvanexTextBox { AutoSize = true, Name = "_retentionDays", Caption = Resources.AuditPolicyView_RetentionDays, Dock = DockStyle.Top, EditMaximumSize = new Size(380, 0) };
			_eventTypesCaption = new GarvanexLabel { Name = "_eventTypesCaption", Text = Resources.AuditPolicyView_AuditedEvents, AutoSize = true, Margin = new Padding(3, 12, 3, 3) };
			_table.Controls.Add(_retentionDays, 0, 0);
			_table.Controls.Add(_eventTypesCaption, 0, 1);
			_eventTypes = new FlowLayoutPanel { Name = "_eventTypes", Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(12, 0, 12, 12) };
			// The fill panel is added before the top-docked table. So the table docks first, at
			// the top, and the panel fills the rest.
			Controls.Add(_eventTypes);
			Controls.Add(_table);
			Name = "AuditPolicyView";
			Size = new Size(520, 480);
			ViewModelType = typeof(AuditPolicyViewModel);
		}

		protected override void BindViewModel()
		{
			var viewModel = (AuditPolicyViewModel)ViewModel;
			// Retention days is written back to the view model on each change.
			ControlBindings.AddBinding(_retentionDays.TextEdit, x => x.EditValue, viewModel, x => x.RetentionDays,
				dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			viewModel.FieldNames[nameof(AuditPolicyViewModel.RetentionDays)] = _retentionDays.Caption;

			foreach (var item in viewModel.EventTypes)
			{
				// Each box is named by an underscore plus the event type's string form. Its
				// caption comes from the enum display formatter, called with no format string and
				// no provider.
				var checkBox = new GarvanexCheckBox
				{
					Name = "_" + item.EventType,
					Caption = Globals.Formatters.EnumDisplayNameFormatter.Format(null, item.EventType, null),
					AutoSize = true
				};
				_eventTypes.Controls.Add(checkBox);
				// Each box binds to its own item, not to the view model, and writes back on every
				// click.
				ControlBindings.AddBinding(checkBox.CheckEdit, x => x.EditValue, item, x => x.IsAudited,
					dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
			}

			// The error manager watches this view with the view model as its data source.
			ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
		}

		protected override void UnbindViewModel()
		{
			// Bindings are cleared first, before the controls they point at are disposed.
			ControlBindings.Clear();
			// Disposing a control takes it out of the panel, so the list is copied first.
			foreach (var control in _eventTypes.Controls.Cast<Control>().ToArray())
				control.Dispose();
		}
	}
}
