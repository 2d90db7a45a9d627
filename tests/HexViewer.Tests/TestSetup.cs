using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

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

        /// <summary>
        /// Waits until the main window's histogram has read the file opened. The tests never show
        /// that window, so it has no handle and its worker fills the chart on its own thread; a
        /// file opened or closed meanwhile fills or clears the chart on this one, and Windows Forms
        /// under Mono breaks when two threads lay out one list.
        /// </summary>
        internal static void WaitForHistogram(FormMain form)
        {
            object histogram = typeof(FormMain).GetField("m_Histogram", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            ((Thread)typeof(Histogram_Dockable).GetField("m_Worker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(histogram))?.Join();
        }
    }
}
