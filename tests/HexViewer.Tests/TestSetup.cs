using System;
using System.IO;
using System.Runtime.CompilerServices;

// Windows Forms under Mono (libgdiplus, pango) is not safe to draw from several test threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace HexViewer.Tests
{
    static class TestSetup
    {
        /// <summary>
        /// Points the per-user application-data folder (Utils.getStoragePath) at a folder of this
        /// test run (under Mono, through XDG_CONFIG_HOME), so tests neither read nor change the
        /// user's own settings and logs; the folder is removed when the run ends.
        /// </summary>
        [ModuleInitializer]
        internal static void UseOwnApplicationData()
        {
            string folder = Path.Combine(Path.GetTempPath(), "HexViewer.Tests." + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            AppDomain.CurrentDomain.DomainUnload += (s, e) =>
            {
                try { Directory.Delete(folder, true); } catch (IOException) { }
            };
        }
    }
}
