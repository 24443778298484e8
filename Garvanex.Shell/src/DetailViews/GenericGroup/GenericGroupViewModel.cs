/*
 * Detail view model for a group resource of type T. On top of the pages the ResourceViewModel
 * constructor registers, it adds a Details page. For user groups it also adds administration
 * profile, time-based access and accessible folder pages. Before a user group loads, admin roles
 * are refreshed from the data reader. The Membership page's view model is exposed through
 * IMembershipViewModelProvider.
 */
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;

namespace Garvanex.Shell.Views.DetailViews.GenericGroup
{
  public class GenericGroupViewModel<T> : ResourceViewModel<T>, IMembershipViewModelProvider
    where T : class, IResource, new()
  {

    public GenericGroupViewModel() : base()
    {
      var info = ServerModelHelpers.GetCsObjectInfo(typeof(T));
      PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));

      if (typeof(T) == typeof(UserGroup))
      {
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AdministrationProfile));
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.TimeBasedAccess));
        // The folder page is shown only when the session allows folders, but it stays saveable for
        // a new group either way.
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AccessibleFolders)
        {
          IsVisibleDelegate = () => Globals.CurrentSession.IsFoldersAllowed,
          IsSaveableDelegate = () => CsObject.IsNew() || Globals.CurrentSession.IsFoldersAllowed
        });
      }
    }

    protected override void BeforeLoad()
    {
      if (typeof(T) == typeof(UserGroup))
      {
        Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.AdminRole });
      }
    }

    MembershipViewModel IMembershipViewModelProvider.MembershipViewModel
    {
      get
      {
        // Membership is registered only when the type has a membership function and no restriction
        // denies it, so the page may be absent and null is returned.
        if (PageViewModelInfos.ContainsKey(PageViewType.Membership))
        {
          return (MembershipViewModel)PageViewModelInfos[PageViewType.Membership].ViewModel;
        }
        return null;
      }
    }
  }
}
