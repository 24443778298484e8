namespace Garvanex.Shell.Views.Wizards.Utils
{
	using System.Windows.Forms;

	/// <summary>
	/// A list a view shows: its rows as a binding source.
	/// </summary>
	public interface IListViewModel
	{
		BindingSource ItemsSource { get; }
	}
}
