using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// File name text box with a grey hint (the watermark) while it is empty and a "..." button that
    /// picks a file. The picked file need not exist, so the same control serves input and output
    /// files; a directory is typed.
    /// </summary>
    public partial class WaterMarkedFileSelectorUserControl : UserControl
    {
        public WaterMarkedFileSelectorUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the text (the file name) changes.
        /// </summary>
        public event TextChangedEventHandler TextChaged = delegate { };

        public string Watermark
        {
            get { return textBox.Watermark; }
            set { textBox.Watermark = value; }
        }

        public string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        /// <summary>
        /// The file name typed or picked, without surrounding blanks.
        /// </summary>
        public string FileName
        {
            get { return textBox.Text.Trim(); }
        }

        public void SelectAll()
        {
            textBox.SelectAll();
        }

        /// <summary>
        /// Focuses the text box; the user control itself takes no focus.
        /// </summary>
        public new bool Focus()
        {
            return textBox.Focus();
        }

        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChaged(this, e);
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog() { CheckFileExists = false, Title = Watermark };
            try
            {
                if (FileName.Length > 0)
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(FileName);
                    dialog.FileName = Path.GetFileName(FileName);
                }
            }
            catch
            {
                // A malformed name only loses the starting folder.
            }
            if (dialog.ShowDialog(Window.GetWindow(this)) == true)
            {
                textBox.Text = dialog.FileName;
            }
        }
    }
}
