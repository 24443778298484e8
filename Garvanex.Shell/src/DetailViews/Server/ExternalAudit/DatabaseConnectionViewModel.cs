/*
 * Base view model for one database's connection settings: it holds a raw data string and exposes
 * virtual hooks that return null unless a subclass overrides them.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Validation;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    public class DatabaseConnectionViewModel : ValidatableViewModel
    {
        public virtual void SetData(string value)
        {
            _data = value;
        }

        public virtual string GetData()
        {
            return _data;
        }

        public virtual string GetConnectionString()
        {
            return null;
        }

        public virtual string GetDisplayConnectionInfo()
        {
            return null;
        }

        private string _data;
    }
}
