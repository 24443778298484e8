/*
 * Carries the outcome of an object detail dialog: the object Id, whether a new object was
 * requested together with its creation parameters, and whether changes were applied.
 */
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Shell.Views.DetailViews
{
  public class CsObjectViewDialogResult : ViewDialogResult
  {
    public CsObjectViewDialogResult() : base(false)
    {
    }

    public int Id { get; set; }

    public bool IsNewRequested { get; set; }

    public CsObjectCreationParameters CsObjectCreationParameters { get; set; }

    public bool IsApplied { get; set; }
  }
}
