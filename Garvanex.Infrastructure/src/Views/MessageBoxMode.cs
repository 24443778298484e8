// The message box mode sits in the namespace its callers name (Garvanex.Views.GarvanexMessageBoxViewModel)
// but in this assembly, because DialogUtils.ShowMessageBox takes it and this assembly is below the
// views assembly.
namespace Garvanex.Views.GarvanexMessageBoxViewModel
{
    /// <summary>
    /// How a message box presents itself.
    /// </summary>
    public enum MessageBoxMode
    {
        /// <summary>Plays the system sound of its icon when shown.</summary>
        Normal,

        /// <summary>Shows without a sound.</summary>
        Silent
    }
}
