/*
 * Base view model for editing a resource of type T. The constructor registers pages according to
 * the server model for the type: membership, members, user-resource and resource-user pages, plus
 * folder pages for non-profile objects in the main database. Loading reads the resource with one
 * ObjectRequestEx that every attached page view model fills. For a new object with a source in the
 * context, it reads that source and turns it into a copy instead. The response is kept in
 * LastResponse and passed to the subclass hook and to each loadable page, each of which loads only
 * once.
 */
using System;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;
using Garvanex.Shell.Helpers;
using DevExpress.Utils;

namespace Garvanex.Shell.Views.DetailViews
{
  public abstract class ResourceViewModel<T> : CSObjectViewModel<T>
    where T : class, IResource, new()
  {
    protected ResourceViewModel(DatabaseType databaseType = DatabaseType.Main) : base(databaseType)
    {
      var info = ServerModelHelpers.GetCsObjectInfo(typeof(T));

      if (ServerModelHelpers.GetMembershipFunction(info.CsObjectType) != null)
      {
        // System objects hide this page, except the built-in anonymous user.
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Membership)
        {
          IsVisibleDelegate = () => !CsObject.IsSystemObject || CsObject.Id == BuiltInResources.AnonymousUserId
        });
      }

      if (ServerModelHelpers.GetMemberFunction(info.CsObjectType) != null)
      {
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Members));
      }

      // The two GetVerbs queries differ only in argument order: this one passes this type first,
      // the next one passes it second.
      if (ServerModelHelpers.GetVerbs(info.ResourceType, ResourceType.Any).Any())
      {
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.UserResources)
        {
          IsVisibleDelegate = () => !CsObject.IsSystemObject || CsObject.Id == BuiltInResources.AnonymousUserId
        });
      }

      if (ServerModelHelpers.GetVerbs(ResourceType.Any, info.ResourceType).Any())
      {
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ResourceUsers));
      }

      if (info.CsObjectType != CSObjectTypes.Profile
          && databaseType == DatabaseType.Main)
      {
        PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.ResourceFolders)
        {
          IsVisibleDelegate = () => Globals.CurrentSession.IsFoldersAllowed,
          IsLoadableDelegate = () => Globals.CurrentSession.IsFoldersAllowed
        });
      }
    }

    private ObjectResult LastResponse { get; set; }

    public override void ReloadPages()
    {
      // Page flags are refreshed before pages load or unload, so LoadOrUnloadPages acts on the
      // flags just computed.
      using (new Initializer(this))
      {
        UpdateModelInfos();
        LoadOrUnloadPages();
      }
    }

    protected virtual void FillObjectRequestEx(ObjectRequestEx request)
    {
      // Pages without an attached view model are skipped. Every other page adds its own needs to
      // the same single request.
      foreach (var pageViewModel in PageViewModelInfos.Select(x => x.Value.ViewModel).Where(x => x != null))
      {
        pageViewModel.FillObjectRequest(request);
      }
    }

    protected override T GetNewItem()
    {
      var resource = base.GetNewItem();
      // The folder comes from the context, or else from the session's default folder.
      resource.FolderId = Context?.FolderId ?? Globals.CurrentSession.DefaultFolderId;

      return resource;
    }

    protected virtual void CopyResponse(ObjectResult response, ICSObject source, ICSObject copy)
    {
      ResponseCopyHelper.ProcessResponseAsCopy(response, source, copy);
    }

    protected override void Load(T resource)
    {
      ObjectResult response;
      T loadedResource;
      if ((resource).IsNew())
      {
        // A source in the context means the new object is a copy of that source.
        var source = (T)Context?.Source;
        if (source != null)
        {
          response = ReadFromDatabase(source);

          // The response may hold other objects, so the one matching the source Id is picked; if
          // it is missing, an exception is thrown.
          loadedResource = response.GetCsObjects<T>().FirstOrDefault(x => x.Id == source.Id);
          if (loadedResource == null)
          {
            throw new Exception("Resource " + source.GetDisplayTitleWithId() + " does not exist.");
          }

          // Copy handling runs before the loaded object's Id is replaced by the new object's Id.
          CopyResponse(response, source, resource);

          if (loadedResource.Id != resource.Id)
          {
            loadedResource.Id = resource.Id;
          }

          // Example: a source titled "X" gets the title produced by ObjectCopyTitleFormat from
          // "X".
          loadedResource.Title = GetCopyTitle(loadedResource);
        }
        else
        {
          // A new object without a source has no response, so its pages load with a null response.
          response = null;
          loadedResource = resource;
        }
      }
      else
      {
        response = ReadFromDatabase(resource);
        loadedResource = response.GetCsObjects<T>().FirstOrDefault(x => x.Id == resource.Id);
      }

      base.Load(loadedResource);

      using (new Initializer(this))
      {
        // LastResponse must be set before pages load, because LoadOrUnloadPage passes it to each
        // page.
        LastResponse = response;

        Load(CsObject, response);

        UpdateModelInfos();
        LoadOrUnloadPages();
      }

      // OnLoaded runs outside the initializer scope and validates by default.
      OnLoaded(CsObject);
    }

    protected virtual string GetCopyTitle(T resource)
    {
      return string.Format(Properties.Resources.ObjectCopyTitleFormat, resource.Title);
    }

    protected virtual void Load(T resource, ObjectResult response)
    {
    }

    protected override void PrefillFromContext()
    {
      // Prefilling from a parent group happens only for an object that is not a copy, and only
      // when a Membership page exists whose view model is a selector.
      if (Context?.Source != null)
      {
        return;
      }

      if (Context?.ParentGroup == null)
      {
        return;
      }

      if (!PageViewModelInfos.TryGetValue(PageViewType.Membership, out var page))
      {
        return;
      }

      if (page.ViewModel is not ISelector selector)
      {
        return;
      }

      selector.Select(Context.ParentGroup.Id);
    }

    protected override void LoadOrUnloadPage(PageViewModelInfo vi)
    {
      if (vi.ViewModel is not ICSObjectPageViewModel viewModel)
      {
        return;
      }

      // An unloadable page is marked unloaded only if it is loaded and requires unloading;
      // otherwise it keeps its state.
      if (!vi.IsLoadable)
      {
        if (viewModel.IsLoaded && viewModel.IsUnloadRequired)
        {
          viewModel.IsLoaded = false;
        }
        return;
      }

      // A loaded page is not loaded again until it has been unloaded.
      if (viewModel.IsLoaded)
      {
        return;
      }

      viewModel.Load(CsObject, LastResponse);
      viewModel.IsLoaded = true;
    }

    protected virtual void OnLoaded(T resource)
    {
      Validate();
    }

    private void LoadOrUnloadPages()
    {
      foreach (var vi in PageViewModelInfos)
      {
        LoadOrUnloadPage(vi.Value);
      }
    }

    private ObjectResult ReadFromDatabase(T resource)
    {
      // The request asks for this one resource in the view model's database type.
      var request = new ObjectRequestEx
      {
        Resources = { resource },
        DatabaseType = DatabaseType
      };

      FillObjectRequestEx(request);

      return Globals.CurrentSession.DataManager.GetObjects(request);
    }
  }
}
