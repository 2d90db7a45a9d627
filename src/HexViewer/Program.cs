/*
 * Entry point that reads the command-line arguments, sets the culture, stops if no settings
 * storage path is available, and may show a splash. It then seeds the map-definitions folder from
 * a backup folder next to the executable, installs a resolver that loads missing assemblies from
 * embedded resources, starts logging and runs FormMain. The static frm field shares the main form
 * with the thread-exception handler, which logs the details and queued debug events before showing
 * them through ShowErrorDlg. An exception during startup is shown in an ErrorDialog instead.
 */
using System;
using System.Windows.Forms;
using HexViewer;
using SyveNor;
using Common_Globalization;
using System.Threading;
using System.Diagnostics;
using LogServices;
using System.IO;
using System.Windows.Controls;
using System.Windows.Interop;
using System.ComponentModel;


#pragma warning disable IDE1006 // Naming Styles
namespace HexViewer
{
	static class Program
	{

		/// <summary>
		/// Main form, set once it is created; ShowErrorDlg uses it to pick the thread and to skip
		/// showing when no usable form exists.
		/// </summary>
		private static FormMain frm = null;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main (string [] args)
		{
			Application.EnableVisualStyles ();
			Application.SetCompatibleTextRenderingDefault (false);

			// Registered before any form exists, so UI-thread exceptions from the whole run reach
			// Application_ThreadException.
			Application.ThreadException += new ThreadExceptionEventHandler (Application_ThreadException);

			string arg0 = null;
			string arg1 = null;
			bool shouldShowSplahScreen = true;

			// Arguments starting with "/" are switches, and only /nosplash is recognized, in any
			// case; the first two other arguments fill arg0 and arg1 and the rest are ignored.
			// Example: "a.bin /NoSplash b.bin c.bin" gives arg0 a.bin, arg1 b.bin and no splash.
			foreach (string arg in args)
			{
				if (arg.StartsWith ("/"))
				{
					if (arg.ToLower () == @"/nosplash")
					{
						shouldShowSplahScreen = false;
					}

				}
				else if (arg0 == null)
				{
					arg0 = arg;
				}
				else if (arg1 == null)
				{
					arg1 = arg;
				}
			}
			CommonGlobalization.CultureName = Settings.Instance.CultureName;

			// An empty settings storage path ends the process right after the message.
			if (string.IsNullOrEmpty (Utils.getStoragePath (WorkPath.Settings)))
			{
				MessageBox.Show (string.Format (CommonGlobalization.Instance.Translate (CommonGlobalization.Instance.Translate ("User account used to launch '{0}' doesn't have enough privileges to run this application")), CommonGlobalization.Instance.Translate (Controller.ApplicationName)));
				Process.GetCurrentProcess ().Kill ();
			}

			try
			{
				if (shouldShowSplahScreen)
				{
					NewSplash.ShowSplash (500);
				}

				{
					string storagePath = "";
					try
					{
						string startupPath = Path.GetDirectoryName (Application.ExecutablePath);
						startupPath = Path.Combine (startupPath, "MapDefinitionsBackup");
						storagePath = Utils.getStoragePath (WorkPath.MapDefinitions);
						// Seeds the folder only when it is missing or holds no files, so existing
						// definitions are never replaced; a failure is logged at info level and
						// startup goes on.
						if (!Directory.Exists (storagePath) || Directory.GetFiles (storagePath).Length == 0)
						{
							Directory.CreateDirectory (storagePath);

							foreach (string file in Directory.GetFiles (startupPath))
							{
								string fileName = Path.GetFileName (file);
								string targetName = Path.Combine (storagePath, fileName);
								File.Copy (file, targetName);
							}
						}
					}
					catch (Exception ex2)
					{
						Log.LogThis ("Cannot instantiate contents of " + storagePath + ": " + ex2.Message, eloglevel.info);
					}
				}


				// Maps a requested assembly name to the resource "HexViewer.<name>.dll" and loads
				// it from bytes; if the resource is missing, GetManifestResourceStream returns
				// null and the resulting exception is caught, so null is returned and normal load
				// failure applies.
				AppDomain.CurrentDomain.AssemblyResolve += (sender, args1) =>
				{
					bool isXmlResourceSerializerAssembly = args1.Name.EndsWith ("xmlserializers", StringComparison.OrdinalIgnoreCase);

					var resources = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceNames ();
					string dllFileName1 = new System.Reflection.AssemblyName (args1.Name).Name + ".dll";

					foreach (var resource in resources)
					{
						Debug.WriteLine (string.Format ("Found resource: {0}", resource));
					}
					string resourceName = "HexViewer." + new System.Reflection.AssemblyName (args1.Name).Name + ".dll";
					try
					{
						using (var stream = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourceName))
						{
							byte [] assemblyData = new byte [stream.Length];
							stream.Read (assemblyData, 0, assemblyData.Length);
							return System.Reflection.Assembly.Load (assemblyData);
						}
					}
					catch (Exception)
					{
						return null;
					}
				};

				if (shouldShowSplahScreen)
				{
					NewSplash.ProgressMessage = CommonGlobalization.Instance.Translate ("Initializing Logs...");
				}

				// Logging starts before the argument is logged and before FormMain is built.
				Controller.InitialzeLog ();

				if (arg0 != String.Empty)
				{
					Log.LogThis ("Starting with argument :" + arg0, eloglevel.info);
				}

				frm = new FormMain (arg0, arg1, shouldShowSplahScreen);
				// The same form is stored in frm and in Controller.MainGuiForm; frm is the one
				// ShowErrorDlg targets.
				Controller.MainGuiForm = frm;

				Application.Run (frm);

			}
			catch (Exception ex)
			{
				// The splash is faded so the error dialog is visible; the extra settings details
				// are added only if reading them works.
				if (shouldShowSplahScreen)
				{
					NewSplash.Fadeout ();
				}
				ErrorDialog errorDlg = new ErrorDialog ();
				try
				{
					errorDlg.AddtLinfo = "Usage Count: " + Settings.Instance.UsageCount.ToString () + "\nBytesPerLine: " + Settings.Instance.BytesPerLine.ToString ();
				}
				catch
				{

				}
				errorDlg.ExceptionInfo = ex;
				errorDlg.ShowDialog ();
			}
		}

		/// <summary>
		/// Logs the message, source, stack trace joined into one line, target site and first inner
		/// message, then drains Controller.DebugEvents in queue order before showing the error.
		/// </summary>
		private static void Application_ThreadException (object sender, ThreadExceptionEventArgs e)
		{
			Log.LogThis ("Unhandled exception occurred in the Program. " + e.Exception.Message, eloglevel.error);
			Log.LogThis ("Source=" + e.Exception.Source, eloglevel.error);
			Log.LogThis ("StackTrace=" + e.Exception.StackTrace.Replace ("\n", "; "), eloglevel.error);
			Log.LogThis ("TargetSite=" + e.Exception.TargetSite, eloglevel.error);
			if (e.Exception.InnerException != null)
			{
				Log.LogThis ("InnerException.Message=" + e.Exception.InnerException.Message, eloglevel.error);
			}

			while (Controller.DebugEvents.Count > 0)
			{
				var debugEvent = Controller.DebugEvents.Dequeue ();
				Log.LogThis (debugEvent.timestamp.ToString () + ": DebugEvent: " + debugEvent.Description, eloglevel.error);
			}

			Program.ShowErrorDlg (frm, e.Exception);

		}

		private delegate void ShowErrorDlgDelegate (Form OwnerForm, Exception ex);

		/// <summary>
		/// Does nothing if the main form is gone or disposing; from another thread it re-posts
		/// itself with BeginInvoke only when the form has a handle, and on the UI thread it shows a
		/// modal ErrorDialog owned by OwnerForm.
		/// </summary>
		public static void ShowErrorDlg (Form OwnerForm, Exception ex)
		{
			if (frm == null || frm.IsDisposed || frm.Disposing)
			{
				return;
			}

			if (frm.InvokeRequired)
			{
				if (frm.IsHandleCreated)
				{
					ShowErrorDlgDelegate errorDlg = ShowErrorDlg;
					frm.BeginInvoke (errorDlg, OwnerForm, ex);
				}
			}
			else
			{
				ErrorDialog errorDlg = new ErrorDialog ();
				errorDlg.Owner = OwnerForm;
				errorDlg.ExceptionInfo = ex;
				errorDlg.ShowDialog ();
			}
		}


	}
}
