/*
 * Configuration tables build on this class to get create actions for an object kind and a fixed
 * mapping from each row's resource type to the view that lists it. The create action runs the
 * creation under the context's parent group and hands the result to ProcessResult.
 */
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.TableViews
{
  public abstract class ConfigurationResourceTableViewModel<T> : ResourceTableViewModel<T> where T : ResourceTableItem
  {
    protected ConfigurationResourceTableViewModel(bool isFolderFilterSupported = false, bool supportsNotification = false)
      : base(isFolderFilterSupported, supportsNotification)
    {
    }

    /// <summary>
    /// Adds the action that creates an object of the given kind in the table's group.
    /// </summary>
    protected UserAction AddCreateAction<TObject>(CSObjectTypes objectType, bool isDefault) where TObject : ICSObject
    {
      // Creation runs only when the action executes, and it reads Context.ParentGroup at that
      // moment.
      var action = new UserAction(() => ProcessResult(Common.Utils.CreateResource<TObject>(new ResourceContext { ParentGroup = Context.ParentGroup })))
      {
        // The title and the restriction both come from objectType, while TObject decides what is
        // created, so callers must pass a matching pair.
        Text = ServerModelHelpers.GetCsObjectInfo(objectType).NewItemCommandTitle,
        ActionType = UserActionType.Create,
        IsDefault = isDefault,
        Restrictions = { new ObjectTypesRestriction(objectType) }
      };
      Actions.Add(action);
      // The action is already registered, so callers can still change it.
      return action;
    }

    /// <summary>
    /// Maps each resource type to the view that lists it; unmapped types return None, which means
    /// the edit dialog opens instead.
    /// </summary>
    protected override ViewType GetViewTypeForItem(T item)
    {
      switch (item.ItemType)
      {
        case ResourceType.Server:
          return ViewType.Servers;

        case ResourceType.User:
        case ResourceType.UserGroup:
          return ViewType.Users;

        case ResourceType.Device:
          return ViewType.Devices;

        case ResourceType.DeviceChannel:
          return ViewType.Channels;

        case ResourceType.VideoWall:
          return ViewType.VideoWalls;

        case ResourceType.UserButton:
          return ViewType.UserButtons;

        case ResourceType.DataChannel:
          return ViewType.DataChannels;
    case ResourceType.Map:
          return ViewType.Maps;

        case ResourceType.Layout:
          return ViewType.Layouts;

        case ResourceType.ExternalService:
          return ViewType.ExternalServices;

        case ResourceType.VisualGroup:
          return ViewType.VisualGroups;
      }
      // Any ResourceType without a case, including values added later, ends up here.
      return ViewType.None;
    }
  }
}
