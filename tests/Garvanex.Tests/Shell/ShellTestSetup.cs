using System;
using System.IO;
using System.Runtime.CompilerServices;
using Garvanex.Shell;

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler recognises it by name.
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Garvanex.Tests.Shell
{
    /// <summary>
    ///     Program.Main loads the client's settings before anything touches Globals; the tests do the same once, when
    ///     the test assembly loads, so whichever test first reaches Globals finds them.
    /// </summary>
    internal static class ShellTestSetup
    {
        [ModuleInitializer]
        internal static void LoadSettings()
        {
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
