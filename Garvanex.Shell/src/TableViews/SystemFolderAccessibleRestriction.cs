/*
 * Singleton restriction that grants access only while a current session exists and reports its
 * system folder as accessible. With no session it denies.
 */
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.TableViews
{
    public sealed class SystemFolderAccessibleRestriction : DelegateRestriction
    {
        public static readonly IRestriction Instance = new SystemFolderAccessibleRestriction();

        private SystemFolderAccessibleRestriction()
            : base(() => Globals.CurrentSession?.IsSystemFolderAccessible ?? false)
        { }
    }
}
