/*
 * Keeps a bindable list and its selected item for a list view, and raises CurrentChanged when the
 * selection is changed through the Current setter.
 */
namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Garvanex.Infrastructure.Bindings;
	using Garvanex.Shell.Views.TableViews;

	public class ListViewModel<T> : ViewModel, IListViewModel, ICurrent
		where T : IResourceTableItem
	{
		private T _current;

		public ListViewModel(BindingList<T> itemsSource = null)
		{
			// A null argument is replaced by an empty list, so ItemsSource is never null after
			// construction.
			if (itemsSource == null)
			{
				itemsSource = new BindingList<T>();
			}

			ItemsSource = new BindingSource(itemsSource, null);
		}

		public event EventHandler CurrentChanged;

		public T Current
		{
			get => _current;

			set
			{
				// CurrentChanged is raised only when SetField reports that it changed the field.
				if (PropertyChangedNotifier.SetField(ref _current, value))
				{
					OnCurrentChanged();
				}
			}
		}

		object ICurrent.Current
		{
			get => Current;
			// The non-generic setter casts to T, so assigning an object of another type throws
			// InvalidCastException.
			set => Current = (T)value;
		}

		public BindingSource ItemsSource { get; private set; }

		protected virtual void OnCurrentChanged()
		{
			CurrentChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
