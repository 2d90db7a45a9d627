using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SyveNor
{
    /// <summary>
    /// Shared helpers: per-user storage folders, temporary file names, product name, screen
    /// captures and shell calls.
    /// </summary>
    public static class Utils
    {
        public class OSINFO
        {
            public string DescriptiveVersion = "";
            public bool IsWow64;
            public int IntPtrSize;
            public string Architecture = "";
            public string AddtlInfo = "";
        }

        /// <summary>
        /// The product name of this assembly, which also names the per-user data folder.
        /// </summary>
        public static string AssemblyProduct
        {
            get
            {
                object[] attributes = typeof(Utils).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0 || string.IsNullOrEmpty(((AssemblyProductAttribute)attributes[0]).Product))
                    return typeof(Utils).Assembly.GetName().Name;
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        /// <summary>
        /// Returns the folder for the given kind of data, creating it when missing:
        /// &lt;application data&gt;\&lt;product&gt;\&lt;WorkPath&gt;. An empty string means the folder
        /// cannot be created (no rights).
        /// </summary>
        public static string getStoragePath(WorkPath workPath)
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AssemblyProduct, workPath.ToString());
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// A new file name in the storage folder named by prefix (a WorkPath name). The name starts
        /// with "&lt;guid&gt;." so Controller.CleanupOnExit(guid) finds it, and ends with suffix.
        /// </summary>
        public static string CreateTempFileName(string prefix, string suffix, string guid)
        {
            WorkPath workPath;
            if (!Enum.TryParse(prefix, out workPath))
                workPath = WorkPath.WorkingSet;
            return Path.Combine(getStoragePath(workPath), guid + "." + Guid.NewGuid().ToString("N") + suffix);
        }

        public static Bitmap CaptureControl(Control ctl)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, ctl.Width), Math.Max(1, ctl.Height));
            ctl.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        /// <summary>
        /// Gives the form the executable's icon.
        /// </summary>
        public static void SetIcon(Form form)
        {
            try
            {
                form.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the shell's "Open with" choice for the file.
        /// </summary>
        public static void OpenWith(string fileName)
        {
            Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + fileName);
        }

        /// <summary>
        /// Opens the file with the program associated with it.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            Process.Start(fileName);
        }

        public static OSINFO GetOperationgSystemInfo()
        {
            OSINFO info = new OSINFO();
            info.DescriptiveVersion = Environment.OSVersion.VersionString;
            info.IsWow64 = Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess;
            info.IntPtrSize = IntPtr.Size;
            info.Architecture = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";
            info.AddtlInfo = Environment.OSVersion.ServicePack;
            return info;
        }
    }
}
