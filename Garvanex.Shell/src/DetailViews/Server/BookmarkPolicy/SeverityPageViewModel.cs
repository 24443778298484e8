/*
 * View model for editing the color assigned to each severity. Load copies the Severities
 * dictionary, in key order, into the table's items and into a private snapshot. The page reports
 * itself changed when the items differ from that snapshot by severity or color. The table's
 * current row drives the editor's item, and editor saves insert new items after the current row.
 * Save writes the items back into Severities, and the reset command restores the default colors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Garvanex.Controls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views.Grids;
using Garvanex.Infrastructure.Utililities;
using CentralServer;
using System.Drawing;
using Garvanex.Infrastructure.Validation;
using Garvanex.Controls.Grids;
using Garvanex.Infrastructure.Tools;
using DevExpress.XtraGrid.Columns;
using Garvanex.Views;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	[View(typeof(SeverityPageView))]
	public class SeverityPageViewModel : PageViewModel
	{
		public Dictionary<Severity, Color> Severities { get; set; }

		/// <summary>
		/// Compares items only by Severity and Color, so changes to IsNew or HtmlIcon never count
		/// as edits.
		/// </summary>
		private readonly Garvanex.Infrastructure.Utililities.EqualityComparer _comparer;

		/// <summary>
		/// Snapshot taken at Load, used as the baseline for change detection.
		/// </summary>
		private readonly List<SeverityTableItem> _list = new List<SeverityTableItem>();

		public SeverityPageViewModel()
		{
			_comparer = new Garvanex.Infrastructure.Utililities.EqualityComparer();
			_comparer.Clear<SeverityTableItem>();
			_comparer.AddProperty<SeverityTableItem, Severity>(x => x.Severity);
			_comparer.AddProperty<SeverityTableItem, Color>(x => x.Color);
			EditorViewModel = new SeverityEditorViewModel(this);
			TableViewModel = new SeverityTableViewModel(this);
			TableViewModel.CurrentChanged += IndicatorStatesTableViewModelCurrentChanged;
			TableViewModel.Items.ListChanged += Items_ListChanged;
			EditorViewModel.Saved += IndicatorStateEditorViewModel_Saved;
			EditorViewModel.Cancelled += IndicatorStateEditorViewModel_Cancelled;
			RegisterGetIsChangedDelegate(GetIsListChanged);
			ResetCommand = new HardCommand(ExecuteResetCommand, CanExecuteResetCommand);
		}

		private bool CanExecuteResetCommand(object arg)
		{
			return true;
		}

		private void ExecuteResetCommand(object obj)
		{
			// Cancels any edit in progress first, so the editor is not holding stale values while
			// colors are replaced.
			EditorViewModel.CancelCommand.Execute(null);
			var cfg = ServerBookmarkPolicy.GetDefaultSeverityColors();
			foreach (var item in TableViewModel.Items)
			{
				// Severities missing from the default map keep their current color.
				if (cfg.TryGetValue(item.Severity, out var col))
					item.Color = col;
			}
			// Resetting the bindings refreshes the grid, because the colors were changed on the
			// items in place.
			TableViewModel.Items.ResetBindings();
		}

		public Garvanex.Infrastructure.Bindings.Commands.ICommand ResetCommand { get; set; }

		public SeverityEditorViewModel EditorViewModel { get; private set; }

		public SeverityTableViewModel TableViewModel { get; private set; }

		public override void Load()
		{
			// Separate item instances go into the snapshot and the table, so edits in the grid
			// never alter the baseline.
			_list.Clear();
			TableViewModel.Items.Clear();
			// Severities must be set before Load; if it is null, the enumeration throws.
			foreach (var item in Severities.OrderBy(x => x.Key))
			{
				_list.Add(new SeverityTableItem { Color = item.Value, Severity = item.Key });
				TableViewModel.Items.Add(new SeverityTableItem { Color = item.Value, Severity = item.Key });
			}
		}

		public override void Save()
		{
			// Rebuilds the dictionary from the grid; ToDictionary throws if two rows share a
			// severity.
			Severities = TableViewModel.Items.OrderBy(x => x.Severity).ToDictionary(x => x.Severity, x => x.Color);
		}

		private bool GetIsListChanged()
		{
			// Compares in order, so the same pairs in a different row order also count as changed.
			return !_list.SequenceEqual(TableViewModel.Items, _comparer.GetComparer<SeverityTableItem>());
		}

		private void IndicatorStateEditorViewModel_Cancelled(object sender, SeverityEditorViewModel.EditItemEventArgs e)
		{
			// Puts the current row back into the editor, discarding what was typed.
			EditorViewModel.TableItem = TableViewModel.Current;
		}

		private void IndicatorStateEditorViewModel_Saved(object sender, SeverityEditorViewModel.EditItemEventArgs e)
		{
			if (e.Item.IsNew)
			{
				// The new item goes right after the current row: with Current at index 2 it is
				// inserted at 3, and with no current row index becomes 0, so it goes first.
				int index = (TableViewModel.Current != null) ? TableViewModel.Items.IndexOf(TableViewModel.Current) : -1;
				TableViewModel.Items.Insert(++index, e.Item);
				e.Item.IsNew = false;
				TableViewModel.Current = e.Item;
			}
			TableViewModel.Items.ResetBindings();
		}

		private void IndicatorStatesTableViewModelCurrentChanged(object sender, EventArgs e)
		{
			EditorViewModel.TableItem = TableViewModel.Current;
		}

		private void Items_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Any list change, including ResetBindings, triggers Update.
			Update();
		}
	}
}
