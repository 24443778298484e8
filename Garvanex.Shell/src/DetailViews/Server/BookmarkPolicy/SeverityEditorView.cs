/*
 * Builds the editor strip shown below the severity table: a label with the chosen severity's name,
 * a colour picker, and Apply and Cancel buttons tied to SeverityEditorViewModel commands. The
 * constructor lays out a two-column table and subscribes to the base view's binding events. The
 * binding handler links the controls when a view model is set, and the unbinding handler clears
 * them. Visibility follows the view model, so the strip disappears whenever it holds no item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	/// <summary>
	/// Editor under the severity table: the severity's name, its colour and Apply / Cancel. Hidden
	/// while no row is chosen.
	/// </summary>
	public class SeverityEditorView : GarvanexXtraView
	{
		private readonly TableLayoutPanel _table;
		private readonly GarvanexLabel _severity;
		private readonly GarvanexColorEdit _color;
		private readonly GarvanexSimpleButton _apply;
		private readonly GarvanexSimpleButton _cancel;

		public SeverityEditorView()
		{
			// Column 0 sizes to its captions and column 1 takes the remaining width for the
			// values.
			_table = new TableLayoutPanel { Name = "_table", Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			_table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			_severity = new GarvanexLabel { Name = "_severity", AutoSize = true, Anchor = AnchorStyles.Left };
			_color = new GarvanexColorEdit { Name = "_color", Dock = DockStyle.Fill };
			_apply = new GarvanexSimpleButton { Name = "_apply", Text = "Apply" };
			_cancel = new GarvanexSimpleButton { Name = "_cancel", Text = "Cancel" };
			// With RightToLeft flow the first control added sits at the right edge, so Cancel ends
			// up rightmost and Apply sits to its left.
			var buttons = new FlowLayoutPanel { Name = "_buttons", AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			buttons.Controls.Add(_cancel);
			buttons.Controls.Add(_apply);
			_table.Controls.Add(new GarvanexLabel { Text = Resources.SeverityColumn_Caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			_table.Controls.Add(_severity, 1, 0);
			_table.Controls.Add(new GarvanexLabel { Text = "Color", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			_table.Controls.Add(_color, 1, 1);
			// The buttons go only in the value column of the third row, and column 0 stays empty
			// there.
			_table.Controls.Add(buttons, 1, 2);
			Controls.Add(_table);
			// Docked to the bottom of its parent, below the table it edits.
			Dock = DockStyle.Bottom;
			Size = new Size(400, 110);
			Name = "SeverityEditorView";

			// These handlers run when the base view attaches or detaches a view model.
			ViewModelBinding += SeverityEditorView_ViewModelBinding;
			ViewModelUnbinding += SeverityEditorView_ViewModelUnbinding;
		}

		private void SeverityEditorView_ViewModelBinding(object sender, EventArgs e)
		{
			var viewModel = (SeverityEditorViewModel)ViewModel;
			// One-way only: HasItem drives Visible and nothing flows back.
			ControlBindings.AddOneWayBinding(this, x => x.Visible, viewModel, x => x.HasItem);
			// The severity enum is shown by its display name, not its identifier.
			ControlBindings.AddOneWayBinding(_severity, x => x.Text, viewModel, x => x.Severity,
				x => Globals.Formatters.EnumDisplayNameFormatter.Format(null, x, null));
			// Colour changes reach the view model on every change of the edit value, so Apply acts
			// on the latest pick.
			ControlBindings.AddBinding(_color, x => x.EditValue, viewModel, x => x.Color, DataSourceUpdateMode.OnPropertyChanged);
			ControlBindings.AddCommandBinding(_apply, viewModel.ApplyCommand);
			ControlBindings.AddCommandBinding(_cancel, viewModel.CancelCommand);
		}

		private void SeverityEditorView_ViewModelUnbinding(object sender, EventArgs e)
		{
			ControlBindings.Clear();
		}
	}
}
