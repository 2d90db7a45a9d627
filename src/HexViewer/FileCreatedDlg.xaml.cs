/*
 * A window that reports a created file and offers follow-up actions on FileName. The file can be
 * opened in this program's main form or in a new elevated instance, or its folder can be shown.
 * The caller sets FileName and Message, and the link handlers read FileName when they are clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Reflection;

namespace HexViewer
{
    /// <summary>
    /// Interaction logic for FileCreatedDlg_WPF.xaml
    /// <!--WPF_Dialog Process_Enum Done-->
    /// </summary>
    public partial class FileCreatedDlg_WPF : Window
    {
        /// <summary>
        /// Must be set before a link is clicked. All three link handlers use it.
        /// </summary>
        public string FileName   { get; set; }
        public FileCreatedDlg_WPF()
        {
            InitializeComponent();
        }

        private void HyperlinkOpenFileInNewInstance_Click(object sender, RoutedEventArgs e)
        {
            // http://msdn.microsoft.com/en-us/library/d5fx6fxs(VS.80).aspx
            string appToStart;

            // Starts the running executable again, with the file as its argument.
            appToStart = System.Reflection.Assembly.GetExecutingAssembly().Location;
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();

            psi.UseShellExecute = true; // We have to use shell execute in order to enable setting the verb
            psi.WorkingDirectory = Environment.CurrentDirectory;
            psi.FileName = appToStart;
            // Quotes the path so that spaces in it stay one argument. A null FileName starts the
            // program with no arguments.
            psi.Arguments = FileName == null ? null : "\"" + FileName + "\"";
            // The "runas" verb asks Windows to start the process elevated. Declining that prompt
            // raises a Win32Exception, which the catch below ignores.
            psi.Verb = "runas";

            try
            {
                System.Diagnostics.Process.Start(psi);
            }
            catch (System.ComponentModel.Win32Exception) {}
        }

        private void HyperlinkOpenFileInThisInstance_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing if no main form is registered with Controller.
            if (Controller.MainGuiForm != null)
            {
                Controller.MainGuiForm.OpenFile(FileName, 0);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void HyperlinkOpenFileLocation_Click(object sender, RoutedEventArgs e)
        {
            // The shell "open" verb on the containing directory shows that folder in the file
            // manager.
            string path = System.IO.Path.GetDirectoryName(FileName);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = path,
                UseShellExecute = true,
                Verb = "open"
            });
        }
        public string Message
        {
            get
            {
                return textBlockMessageText.Text;
            }
            set
            {
                textBlockMessageText.Text = value;
            }
        }
    }
}
