/*
 * Setting DestinationDirectory both stores the path and writes the message, so it must be set
 * after the constructor's InitializeComponent has created textBlockMessageText. The hyperlink
 * hands the stored path to the shell, and the button only closes the window.
 */
using System.Windows;

namespace HexViewer
{
    /// <summary>
    /// Shown by SplitFiles_WPF after a split succeeded: names the folder holding the parts and
    /// opens it in the shell.
    /// </summary>
    public partial class SplitFiles_ConfirmDlg_WPF : Window
    {
        private string m_DestinationDirectory;

        public SplitFiles_ConfirmDlg_WPF()
        {
            InitializeComponent();
        }

        public string DestinationDirectory
        {
            get { return m_DestinationDirectory; }
            set
            {
                m_DestinationDirectory = value;
                textBlockMessageText.Text = string.Format("File was split successfully. The parts are in '{0}'.", value);
            }
        }

        private void HyperlinkOpenDestinationDirectory_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute with the "open" verb has the shell open the folder path in its file
            // browser instead of starting it as a program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                FileName = m_DestinationDirectory,
                UseShellExecute = true,
                Verb = "open"
            });
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
