/*
 * Base for editable wizard grids. It adds a delete command for the current item, which only raises
 * Deleted with a one-item list, so removing the item is up to the handlers. It also stops a hidden
 * item from becoming current, and it resets bindings on refresh.
 */
namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Garvanex.Controls;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Infrastructure.Bindings.Commands;
	using Garvanex.Shell.Properties;
	using Garvanex.Views.Grids;

	public abstract class WizardTableViewModel<T> : GridViewModel<T>, IDeleteItems
		where T : IValidatableGridItem
	{
		protected WizardTableViewModel(BindingList<T> itemsSource)
			: base(itemsSource)
		{
			DeleteCommand = new HardCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand);
		}

		/// <summary>
		/// Command for deleting object
		/// </summary>
		public ICommand DeleteCommand { get; private set; }

		/// <summary>
		/// Current selected item
		/// </summary>
		public override T Current
		{
			get => base.Current;

			set
			{
				if (value != null)
				{
					// A hidden item clears the selection to default(T) rather than keeping the
					// previous item.
					if (!GetIsItemVisible(value))
					{
						value = default;
					}
				}

				base.Current = value;
			}
		}

		public event EventHandler<DeleteEventArgs> Deleted;

		private bool CanExecuteDeleteCommand()
		{
			// Delete is enabled only while an item is current.
			return Current != null;
		}

		private void ExecuteDeleteCommand()
		{
			OnDeleted(new DeleteEventArgs(new List<T> { Current }));
		}

		protected virtual void OnDeleted(DeleteEventArgs e)
		{
			Deleted?.Invoke(this, e);
		}

		protected override void OnRefreshed()
		{
			// ResetBindings(false) tells bound controls that the values changed but the list
			// schema did not.
			ItemsSource.ResetBindings(false);
		}
	}
}
