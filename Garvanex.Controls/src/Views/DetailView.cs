using Garvanex.Controls.Controls;

namespace Garvanex.Views
{
    /// <summary>
    /// Base of the detail pages (one object's fields): its bindings are dropped whenever the view model is
    /// unbound, so the page binds afresh to the next one.
    /// </summary>
    public class DetailView : GarvanexXtraView
    {
        protected override void UnbindViewModel()
        {
            base.UnbindViewModel();
            ControlBindings.Clear();
        }
    }
}
