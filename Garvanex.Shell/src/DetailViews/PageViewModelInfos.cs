/*
 * Sorted registry of a detail view's pages, keyed by page type. Registering rejects duplicates and
 * silently skips any page whose type carries a restriction attribute that fails its access check.
 * Each added page is watched, so a change to its IsLoadable raises PageLoadableChanged with that
 * page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;

namespace Garvanex.Shell.Views.DetailViews
{
  public class PageViewModelInfos : SortedDictionary<PageViewType, PageViewModelInfo>
  {
    public event EventHandler<PageViewModelInfoEventArgs> PageLoadableChanged;

    public void Register(PageViewModelInfo page)
    {
      // The duplicate check runs before the access check, so registering a restricted type twice
      // still throws.
      if (ContainsKey(page.PageViewType))
      {
        throw new InvalidOperationException($"PageViewType already registered {page.PageViewType}");
      }

      // hasAccess is true when some restriction denies access. Such a page is neither added nor
      // subscribed, so later lookups for it find nothing.
      var hasAccess = page.PageViewType.GetEnumAttributes<RestrictionAttribute>()
                          .Any(x => x.Restriction != null && !x.Restriction.CheckAccess());
      if (hasAccess)
      {
        return;
      }

      Add(page.PageViewType, page);
      page.PropertyChanged += Page_PropertyChanged;
    }

    protected virtual void OnPageLoadableChanged(PageViewModelInfoEventArgs e)
    {
      PageLoadableChanged?.Invoke(this, e);
    }

    private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only IsLoadable changes are forwarded; every other property change is ignored.
      if (e.PropertyName == nameof(PageViewModelInfo.IsLoadable))
      {
        var info = (PageViewModelInfo)sender;
        OnPageLoadableChanged(new PageViewModelInfoEventArgs(info));
      }
    }
  }

  public class PageViewModelInfoEventArgs : EventArgs
  {
    public PageViewModelInfoEventArgs(PageViewModelInfo info)
    {
      PageViewModelInfo = info;
    }

    public PageViewModelInfo PageViewModelInfo { get; }
  }
}
