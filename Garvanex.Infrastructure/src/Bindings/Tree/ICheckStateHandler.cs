using System.Windows.Forms;

namespace Garvanex.Infrastructure.Bindings
{
    /// <summary>
    /// A list view model that keeps the check box state of its rows, addressed by row position,
    /// for a tree or grid that shows check boxes.
    /// </summary>
    public interface ICheckStateHandler
    {
        void SetCheckState(int id, CheckState checkState);

        CheckState GetCheckState(int id);
    }
}
