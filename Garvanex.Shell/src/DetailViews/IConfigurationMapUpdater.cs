/*
 * Has one Update method that takes a string-keyed configuration dictionary.
 */
using System.Collections.Generic;

namespace Garvanex.Shell.Views.DetailViews
{
    internal interface IConfigurationMapUpdater
    {
        void Update(IDictionary<string, object> configuration);
    }
}
