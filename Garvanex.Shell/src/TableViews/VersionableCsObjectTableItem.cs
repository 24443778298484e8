/*
 * A table row for a versioned server object, exposing its type and id through the wrapped data
 * object. The created and updated flags are taken from the session's record state once, in the
 * constructor. Later changes reach the row only by building new items.
 */
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews
{
  public abstract class VersionableCsObjectTableItem : DataObjectTableItem, IVersionableCsObjectTableItem
  {
    #region Constructor

    protected VersionableCsObjectTableItem(ICSObject csObject) : base(csObject)
    {
      var state = Globals.CurrentSession.GetObjectRecordState(csObject);
      // The state is a flag set, so one object can be both created and updated.
      IsCreated = state.HasFlag(RecordState.Created);
      IsUpdated = state.HasFlag(RecordState.Updated);
    }

    #endregion

    #region Public Properties

    public CSObjectTypes ObjectType
    {
      get { return CsObject.ObjectType; }
    }

    public ICSObject CsObject
    {
      // The cast assumes the data object passed to the constructor was an ICSObject.
      get { return (ICSObject)DataObject; }
    }

    public bool IsCreated { get; }

    public bool IsUpdated { get; }

    public int Id
    {
      get { return CsObject.Id; }
    }

    #endregion

    #region Public Overrides

    public override string ToString()
    {
      // The resource format receives the object type and then the id.
      return string.Format(Resources.VersionableCsObjectTableItem_ToString_Format, CsObject.ObjectType, CsObject.Id);
    }

    #endregion
  }
}
