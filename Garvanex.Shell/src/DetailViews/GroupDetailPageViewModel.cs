/*
 * Detail page view model for group resources. The base flag is true only for VisualGroup, and
 * system objects are not editable.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews
{
  public class GroupDetailPageViewModel<T> : ResourceDetailPageViewModel
    where T : IResource
  {
    public GroupDetailPageViewModel() : base(typeof(T) == typeof(VisualGroup))
    {
    }

    [NotifyPropertyChanged(false)]
    public bool IsEditable => !IsSystemObject;
  }
}
