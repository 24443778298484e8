using Garvanex.Infrastructure.Exceptions;

namespace Garvanex.Shell.Views.TableViews
{
	/// <summary>
	/// Represents a table item that has a wrapped data object.
	/// </summary>
	public abstract class DataObjectTableItem : TableItem, IDataObjectTableItem
	{
		/// <summary>
		/// The data object is fixed at construction; ToString formats it, so a null data object
		/// yields an empty string.
		/// </summary>
		protected DataObjectTableItem(object dataObject)
		{
			DataObject = dataObject;
		}

		public object DataObject { get; }

		public override string ToString()
		{
			return string.Format("{0}", DataObject);
		}
	}
}
