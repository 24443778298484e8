using System;
using System.Collections.Generic;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements
{
	internal class ElementsTable : BaseGridViewModel<Element>, IDeleteItems
	{
		public ElementsTable() : base(null)
		{
			DeleteCommand = new HardCommand<Element>(ExecuteDeleteCommand, CanExecuteDeleteCommand);
		}

		/// <summary>
		/// Gets the command that deletes the element.
		/// </summary>
		[NotifyPropertyChanged(false)]
		public ICommand DeleteCommand { get; }

		/// <summary>
		/// Occurs when table rows is getting deleted.
		/// </summary>
		public event EventHandler<DeleteEventArgs> Deleted;

		protected override bool GetIsItemVisible(Element item)
		{
			// Hidden elements, including children of a hidden parent, are filtered out before the
			// base visibility rules apply.
			if (!item.IsVisible)
			{
				return false;
			}
			return base.GetIsItemVisible(item);
		}

		/// <summary>
		/// Raises the <see cref="Deleted"/> event.
		/// </summary>
		/// <param name="e">An <see cref="DeleteEventArgs"/> that contains the event data.</param>
		protected virtual void OnDeleted(DeleteEventArgs e)
		{
			Deleted?.Invoke(this, e);
		}

		private bool CanExecuteDeleteCommand(Element element)
		{
			// A null selection disables the command.
			return element != null && element.CanDelete();
		}

		private void ExecuteDeleteCommand(Element element)
		{
			// Deleted is raised while the element is still in the model, before its own delete
			// action runs and the grid refreshes.
			OnDeleted(new DeleteEventArgs(new List<Element> { element }));
			element.OnDelete();
			Update();
		}
	}
}
