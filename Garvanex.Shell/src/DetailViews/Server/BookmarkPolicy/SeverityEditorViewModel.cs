using System;
using System.Drawing;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Server.BookmarkPolicy
{
	/// <summary>
	/// Edits the colour of the severity row chosen in the table. Apply writes the colour back to the
	/// row and raises Saved; Cancel raises Cancelled so the page reloads the row.
	/// </summary>
	[View(typeof(SeverityEditorView))]
	public class SeverityEditorViewModel : ChangeableViewModel
	{
		private Color _color;
		private SeverityTableItem _tableItem;

		public class EditItemEventArgs : EventArgs
		{
			public EditItemEventArgs(SeverityTableItem item)
			{
				Item = item;
			}

			public SeverityTableItem Item { get; }
		}

		public SeverityEditorViewModel(SeverityPageViewModel parent)
		{
			Parent = parent;
			ApplyCommand = new HardCommand(ExecuteApplyCommand, CanExecuteApplyCommand);
			CancelCommand = new HardCommand(ExecuteCancelCommand);
		}

		public SeverityPageViewModel Parent { get; }

		public ICommand ApplyCommand { get; }

		public ICommand CancelCommand { get; }

		[NotifyPropertyChanged(false)]
		public bool HasItem => _tableItem != null;

		[NotifyPropertyChanged(false)]
		public Severity Severity => _tableItem?.Severity ?? default(Severity);

		[TrackChanges]
		[NotifyPropertyChanged(false)]
		public Color Color
		{
			get => _color;
			set => SetField(ref _color, value);
		}

		/// <summary>
		/// Every assignment reloads the editor from the row, dropping an edit not yet applied.
		/// </summary>
		public SeverityTableItem TableItem
		{
			get => _tableItem;
			set
			{
				_tableItem = value;
				Read();
			}
		}

		public event EventHandler<EditItemEventArgs> Cancelled;

		public event EventHandler<EditItemEventArgs> Saved;

		protected virtual void OnCancelled(EditItemEventArgs e)
		{
			Cancelled?.Invoke(this, e);
		}

		protected virtual void OnSaved(EditItemEventArgs e)
		{
			Saved?.Invoke(this, e);
		}

		private bool CanExecuteApplyCommand()
		{
			return HasItem && IsChanged;
		}

		private void ExecuteApplyCommand()
		{
			if (!HasItem)
				return;

			_tableItem.Color = _color;
			OnSaved(new EditItemEventArgs(_tableItem));
			Read();
		}

		private void ExecuteCancelCommand()
		{
			OnCancelled(new EditItemEventArgs(_tableItem));
		}

		private void Read()
		{
			_color = _tableItem?.Color ?? Color.Empty;
			ResetChanges();
			this.NotifyProperties(true);
			Update();
		}
	}
}
