/*
 * Backs the editor for a layout template, a grid of rows and columns whose cells the user can
 * merge into larger viewports and split again. Load clones the resource, builds the row and column
 * lookups, turns each stored fractional rectangle into whole grid cells and hands them to the
 * controller. Save does the reverse, turning cells back into fractions of the grid. Changes to the
 * counts or title go through UpdateState, and the StateChanged handler pushes the grid size to the
 * controller. The controller's Updated event refreshes the cached selection, which the merge and
 * unmerge commands and the selection text read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.LayoutTemplate.Rendering.DirectWrite;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using CentralServer;
using Garvanex.Shell.Properties;
using SharpDX;
using Viewport = Garvanex.D2D.LayoutTemplate.Viewport;

namespace Garvanex.Shell.Views.DetailViews.LayoutTemplate
{
	public class LayoutTemplateDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
	{
		/// <summary>
		/// Rows are capped at MaxItemCount, and columns at both MaxItemCount and MaxCellCount /
		/// rows, so rows × columns never exceeds 100.
		/// </summary>
		private static readonly int MaxCellCount = 100;
		private static readonly int MaxItemCount = 20;

		private readonly UiBindingList<LookupEntry<int>> _columnLookup;
		private readonly D2D.LayoutTemplate.LayoutTemplateController _controller;
		private readonly UiBindingList<LookupEntry<int>> _rowLookup;
		private readonly SimpleMonitor _stateMonitor;
		private int _columnCount;
		/// <summary>
		/// Set by the controller's DataUpdated event and returned by the is-changed delegate
		/// registered in the constructor.
		/// </summary>
		private bool _dataUpdated;
		private int _maxColumnCount;
		private CentralServer.LayoutTemplate _resource;
		private int _rowCount;
		private IList<Viewport> _selectedItems;

		public LayoutTemplateDetailViewModel(D2D.LayoutTemplate.LayoutTemplateController controller)
		{
			_columnLookup = new UiBindingList<LookupEntry<int>>();
			_rowLookup = new UiBindingList<LookupEntry<int>>();
			_stateMonitor = new SimpleMonitor();

			_columnCount = 2;
			_maxColumnCount = 20;
			_resource = new CentralServer.LayoutTemplate();
			_rowCount = 2;

			RegisterGetIsChangedDelegate(() => _dataUpdated);
			AddValidationRule(() => Title, () => this,
			                  x => !string.IsNullOrWhiteSpace(x.Title), x => Resources.LayoutTemplateDetailViewModel_TitleField_Error,
			                  ValidationSeverity.Error);

			MergeCommand = new HardCommand(ExecuteMergeCommand, CanExecuteMergeCommand);
			UnmergeCommand = new HardCommand(ExecuteUnmergeCommand, CanExecuteUnmergeCommand);
			// Worked out from the controller's selection, which raises no notice of its own.
			RegisterProperty((LayoutTemplateDetailViewModel x) => x.SelectionText);

			_controller = controller;

			// The controller gets an empty data set before the handlers are attached, so Load
			// later fills that same instance.
			_controller.SetData(new LayoutTemplateData());
			_controller.DataUpdated += _controller_DataUpdated;
			_controller.Updated += Controller_Updated;
			StateChanged += LayoutTemplateDetailViewModel_StateChanged;
		}

		[TrackChanges]
		public int ColumnCount
		{
			get { return _columnCount; }
			set
			{
				// Zero or negative counts are raised to 1, so the grid is never empty and
				// MaxCellCount / RowCount never divides by zero.
				if (value <= 0)
				{
					value = 1;
				}

				if (SetProperty(ref _columnCount, value))
				{
					UpdateState();
				}
			}
		}

		public BindingList<LookupEntry<int>> ColumnLookup
		{
			get { return _columnLookup; }
		}

		[NotifyPropertyChanged(false)]
		public bool IsNew
		{
			get { return _resource.Id < 0; }
		}

		public LayoutTemplateData LayoutTemplateData
		{
			get { return _controller.Data; }
		}

		[NotifyPropertyChanged(false)]
		public int MaximumViewPortCount
		{
			get { return RowCount * ColumnCount; }
		}

		public ICommand MergeCommand { get; private set; }

		[TrackChanges]
		public int RowCount
		{
			get { return _rowCount; }
			set
			{
				if (value <= 0)
				{
					value = 1;
				}

				if (SetProperty(ref _rowCount, value))
				{
					// Integer division: with 8 rows, 100 / 8 = 12 columns at most, so a column
					// count of 15 drops to 12; with 5 rows or fewer the cap is 20.
					_maxColumnCount = Math.Min(MaxItemCount, MaxCellCount / RowCount);

					if (ColumnCount > _maxColumnCount)
					{
						ColumnCount = _maxColumnCount;
					}

					UpdateLookup(_columnLookup, _maxColumnCount);
					UpdateState();
				}
			}
		}

		public BindingList<LookupEntry<int>> RowLookup
		{
			get { return _rowLookup; }
		}

		[NotifyPropertyChanged(false)]
		public string SelectionText
		{
			get { return string.Format(Resources.LayoutTemplateDetailViewModel_SelectionText_Format, GetSelectedViewPortCount(), GetActualViewPortCount()); }
		}

		[TrackChanges]
		public string Title
		{
			get { return _resource.Title; }
			[UsedImplicitly]
			set
			{
				if (SetProperty(() => _resource.Title, x => _resource.Title = x, value))
				{
					UpdateState();
				}
			}
		}

		public ICommand UnmergeCommand { get; private set; }

		public void Load(ICSObject resource, ObjectResult response)
		{
			// Edits go to this clone; Save copies the values onto the object it is given.
			_resource = (CentralServer.LayoutTemplate) ((ICloneable) resource).Clone();

			UpdateLookup(_rowLookup, MaxItemCount);
			_maxColumnCount = Math.Min(MaxItemCount, MaxCellCount / RowCount);
			UpdateLookup(_columnLookup, _maxColumnCount);

			// Columns are set before rows so that the RowCount setter can clamp ColumnCount to the
			// new maximum.
			ColumnCount = _resource.ColumnCount;
			RowCount = _resource.RowCount;

			LayoutTemplateData.Items.Clear();

			foreach (var viewport in _resource.GetScreens())
			{
				// Stored rectangles are fractions of the whole grid; with 2 columns, an X of 0.5
				// becomes cell column 1 and a width of 0.5 becomes one cell.
				LayoutTemplateData.Items.Add(new Viewport(new Rectangle((int) Math.Round(viewport.Rect.X*_resource.ColumnCount), (int) Math.Round(viewport.Rect.Y*_resource.RowCount),
				                                                        (int) Math.Round(viewport.Rect.Width*_resource.ColumnCount), (int) Math.Round(viewport.Rect.Height*_resource.RowCount)),
				                                          LayoutTemplateData));
			}

			LayoutTemplateData.GridSize = new Size2(ColumnCount, RowCount);

			// Normalize and Update run under the controller lock, so they are applied together.
			using (_controller.Lock())
			{
				_controller.Normalize();
				_controller.Update();
			}

			// A new template reports itself as changed from the start; existing ones only after
			// the controller raises DataUpdated.
			_dataUpdated = IsNew;

			ResetChanges();
			UpdateState();
		}

		public void Save(ICSObject resource, UpdateRequest request)
		{
			var layoutTemplate = (CentralServer.LayoutTemplate) resource;

			layoutTemplate.Title = _resource.Title;
			layoutTemplate.RowCount = RowCount;
			layoutTemplate.ColumnCount = ColumnCount;
			// Cells become fractions of the grid again, e.g. a cell at X 1 in a grid 2 wide
			// becomes 0.5, and are listed by Top, then by Right.
			layoutTemplate.SetScreens(LayoutTemplateData.Viewports.OrderBy(x => x.Cell.Top).ThenBy(x => x.Cell.Right).Select(x => new LayoutViewPort()
			{
				Rect = new Rect((double) x.Cell.X/LayoutTemplateData.GridSize.Width, (double) x.Cell.Y/LayoutTemplateData.GridSize.Height, (double) x.Cell.Width/LayoutTemplateData.GridSize.Width, (double) x.Cell.Height/LayoutTemplateData.GridSize.Height)
			}).ToList());
		}

		private void _controller_DataUpdated(object sender, EventArgs e)
		{
			_dataUpdated = true;
		}

		private bool CanExecuteMergeCommand()
		{
			return _selectedItems != null && _selectedItems.Count > 1;
		}

		private bool CanExecuteUnmergeCommand()
		{
			// Unmerge applies when any selected viewport spans more than one row or column.
			return _selectedItems != null && _selectedItems.Any(x => x.Cell.Width > 1 || x.Cell.Height > 1);
		}

		private void Controller_Updated(object sender, EventArgs e)
		{
			_selectedItems = _controller.SelectedItems;

			// While the StateChanged handler is resizing the grid, the selection is still
			// refreshed but UpdateState is skipped, so it does not run again from inside itself.
			if (_stateMonitor.IsBusy)
			{
				return;
			}

			UpdateState();
		}

		private void ExecuteMergeCommand()
		{
			_controller.Merge();
		}

		private void ExecuteUnmergeCommand()
		{
			_controller.Unmerge();
		}

		private int GetActualViewPortCount()
		{
			return _controller.Data.Viewports.Count();
		}

		private int GetSelectedViewPortCount()
		{
			if (_selectedItems != null)
			{
				return _selectedItems.Count;
			}

			return 0;
		}

		private void LayoutTemplateDetailViewModel_StateChanged(object sender, EventArgs e)
		{
			using (_stateMonitor.Use())
			using (_controller.Lock())
			{
				// Changes such as a new title leave the grid size the same and cause no resize.
				if (_controller.Data.GridSize != new Size2(ColumnCount, RowCount))
				{
					_controller.SetGridSize(ColumnCount, RowCount);
					_controller.RequestUpdate();
				}
			}
		}

		private void UpdateLookup(BindingList<LookupEntry<int>> lookup, int max)
		{
			// List-change events are suspended while the entries 1 to max are rebuilt, with labels
			// in invariant culture.
			using (lookup.SuspendListChangedEvents(true))
			{
				lookup.Clear();

				for (int i = 1; i <= max; i++)
				{
					lookup.Add(new LookupEntry<int>(i, i.ToString(CultureInfo.InvariantCulture)));
				}
			}
		}
	}
}
