using System;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Storage
{
    /// <summary>
    /// Checks the password of an encrypted storage directory by the rules of device passwords: not
    /// empty, and strong while the cyber-security settings ask for strong passwords.
    /// </summary>
    public class StoragePasswordValidator : DevicePasswordValidator
    {
        public StoragePasswordValidator(object source, string propertyName, Func<string> getPassword)
            : base(source, propertyName, getPassword)
        {
        }
    }
}
