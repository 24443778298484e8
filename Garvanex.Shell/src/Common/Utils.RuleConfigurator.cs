using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Wizards.EventActionRules;

namespace Garvanex.Shell.Views.Common
{
    public static partial class Utils
    {
        /// <summary>
        /// Opens the rule configurator over the rules of the server.
        /// </summary>
        public static bool OpenRuleConfigurator(int serverId)
        {
            using (var view = new EventsActionRulesConfiguratorView())
            {
                view.ViewModel.Load(serverId);
                return DialogUtils.ShowDialogView(view);
            }
        }
    }
}
