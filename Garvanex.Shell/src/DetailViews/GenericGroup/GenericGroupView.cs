/*
 * Builds the group editor for resource type T. The constructor adds a Details tab whose view wraps
 * a group detail view, then attaches a generic group view model that registers the editor's pages.
 * When the tab's view is built, the model from ViewModelGenerator is passed to ViewGenerator.
 */
using CentralServer;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Shared.GroupDetail;

namespace Garvanex.Shell.Views.DetailViews.GenericGroup
{
  /// <summary>
  /// Generic group editor whose details tab wraps a GroupDetailView for T.
  /// </summary>
  public class GenericGroupView<T> : CsObjectView
    where T : class,IResource,new()
  {
    public GenericGroupView()
    {
      // The vm passed to ViewGenerator is the IcsObjectGroupDetailPageViewModel<T> made by
      // ViewModelGenerator, so the detail view binds to it.
      ViewInfos.Add(PageViewType.Details,
                    new ViewInfo
                    {
                      Text = Properties.Resources.GenericGroupView_Text,
                      ImageType = ImageType.Details,
                      ViewGenerator = vm =>
                      {
                        // The wrapper's caption comes from its own resource string, separate from
                        // the tab text.
                        return new Garvanex.Views.ViewWrapper
                        {
                          View = new GroupDetailView<T>
                          {
                            ViewModel = vm,
                          },
                          Caption = Properties.Resources.GenericGroupView_Caption,
                        };
                      },
                      ViewModelGenerator = () => new IcsObjectGroupDetailPageViewModel<T>()
                    });

      // Page registration happens in the view model's constructor.
      ViewModel = new GenericGroupViewModel<T>();
    }
  }
}
