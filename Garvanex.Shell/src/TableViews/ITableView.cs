/*
 * Has one method, InitializeSettings, which takes an id, a name and a TableSettings.
 */
using Garvanex.Shell.ViewServices;

namespace Garvanex.Shell.Views.TableViews
{
    public interface ITableView
    {
        void InitializeSettings(string id, string name, TableSettings settings);
    }
}
