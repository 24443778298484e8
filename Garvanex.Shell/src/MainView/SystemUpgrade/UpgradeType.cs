/*
 * Upgrade kinds: Unknown is 0 and the default, Upgrade is 1, HotFix is 2.
 */
namespace Garvanex.Shell.Views.MainView.SystemUpgrade
{
    public enum UpgradeType
    {
        Unknown,
        Upgrade,
        HotFix
    }
}
