/*
 * A table row over a central-server object. Its type and id are read through the data object
 * handed to the base class. The created and updated flags come from the current session's record
 * state once, when the row is built, and do not follow later changes.
 */
namespace Garvanex.Shell.Views.TableViews
{
	public abstract class BaseCsObjectTableItem : DataObjectTableItem, IBaseCsObjectTableItem, IDataObjectTableItem, ITableItem
	{
		public CentralServer.CSObjectTypes ObjectType
		{
			get
			{
				return this.CsObject.ObjectType;
			}
		}
		public CentralServer.ICSObject CsObject
		{
			get
			{
				return (CentralServer.ICSObject)base.DataObject;
			}
		}
		public bool IsCreated
		{
            get;
		}
		public bool IsUpdated
		{
            get;
		}
		public int Id
		{
			get
			{
				return this.CsObject.Id;
			}
		}
		protected BaseCsObjectTableItem(CentralServer.ICSObject csObject) : base(csObject)
		{
			// A current session must exist here; each flag tests its own bit of the one state.
			Garvanex.Data.RecordState objectRecordState = Globals.CurrentSession.GetObjectRecordState(csObject);
			this.IsCreated = objectRecordState.HasFlag(Garvanex.Data.RecordState.IsCreated);
			this.IsUpdated = objectRecordState.HasFlag(Garvanex.Data.RecordState.IsUpdated);
		}
		public override string ToString()
		{
			return string.Format(Garvanex.Shell.Properties.Resources.VersionableCsObjectTableItem_ToString_Format, this.CsObject.ObjectType, this.CsObject.Id);
		}
	}
}
