using System.Windows;
using System.Windows.Controls;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Text box that shows a grey hint (the watermark) while it is empty.
    /// </summary>
    public partial class WaterMarkedTextBoxUserControl : UserControl
    {
        public WaterMarkedTextBoxUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the text changes.
        /// </summary>
        public event TextChangedEventHandler TextChaged = delegate { };

        public string Watermark
        {
            get { return watermarkTextBlock.Text; }
            set { watermarkTextBlock.Text = value; }
        }

        public string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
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
            watermarkTextBlock.Visibility = string.IsNullOrEmpty(textBox.Text) ? Visibility.Visible : Visibility.Hidden;
            TextChaged(this, e);
        }
    }
}
