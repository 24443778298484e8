/*
 * Login view kinds: Default is 0 and the default value, Advanced is 1.
 */
namespace Garvanex.Shell.Views.Common.Login
{
    public enum LoginViewKind
    {
        Default,
        Advanced
    }
}
