/*
 * A window that loads an S19 (SREC) file and saves it as a binary file. Editing the path box
 * starts an async parse into the shared parsedFile field, then shows the header, start address and
 * used address range, and lists the records through ParsedRecords. The OK button relies on that
 * earlier parse: it checks the path again, refuses to go on while parsedFile is null, then asks
 * for an output name and calls SaveAsBinary with the chosen fill byte and addressing mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Common_Extensions;

namespace HexViewer
{
    /// <summary>
    /// Interaction logic for WPF_S19Decoder.xaml
    /// </summary>
    public partial class WPF_S19Decoder : Window
    {
        /// <summary>
        /// Setting the window as its own DataContext lets bindings resolve against its public
        /// members, such as ParsedRecords.
        /// </summary>
        public WPF_S19Decoder()
        {
            InitializeComponent();
            DataContext = this;
        }

        S19ParsedFile parsedFile = new S19ParsedFile();

        /// <summary>
        /// Runs on every text change, so partly typed, blank or missing paths return silently, and
        /// any exception from File.Exists is swallowed the same way.
        /// </summary>
        private async void textBoxInputFile_TextChaged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            string fileName = textBoxInputFile.Text;

            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            try
            {
                if (!File.Exists(fileName))
                    return;
            }
            catch
            {
                return;
            }

            Cursor oldCursor = Cursor;

            Cursor = Cursors.Wait;
            try
            {
                // Cleared before parsing, so parsedFile stays null both while the await is pending
                // and after a parse that throws; buttonOK checks for that null.
                parsedFile = null;
                using (FileStream fs = File.OpenRead(fileName))
                {
                    // The await sits inside the using block, so the stream stays open until
                    // parsing finishes.
                    parsedFile = await fs.ParseS19Async();
                    // Assigned after parsedFile is replaced, because ParsedRecords reads the field
                    // at the moment it is accessed.
                    listView.ItemsSource = ParsedRecords;
                }

                textBoxS19Header.Text = this.parsedFile.Header;
                // With an English culture, an address of 4096 is shown as "H00001000 (4,096 dec)".
                textBoxS19Address.Text = string.Format("H{0:X8} ({0:N0} dec)", this.parsedFile.StartAddress);
                textBoxFirstUsedAddress.Text = string.Format("H{0:X8} ({0:N0} dec)", this.parsedFile.FirstUsedAddress);
                // BinaryFileSize is the end address (exclusive), for example 0x1000 gives H00000FFF.
                textBoxLastUsedAddress.Text = string.Format("H{0:X8} ({0:N0} dec)", this.parsedFile.BinaryFileSize - 1);

                parsedDataGrid.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception ex)
            {
                // Hiding the grid keeps the values from an earlier file out of view after a failed
                // parse.
                parsedDataGrid.Visibility = System.Windows.Visibility.Hidden;

                Cursor = oldCursor;
                MessageBox.Show($"Cannot process selected file due to the following error:\n\r{ex.Message}",
                    "Cannot parse", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally
            {
                Cursor = oldCursor;
            }
        }
        /// <summary>
        /// Reads the current parsedFile each time it is used instead of keeping its own copy of the
        /// list.
        /// </summary>
        public List<S19ParsedLine> ParsedRecords => this.parsedFile.DataChunks;

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            //validate SREC file name
            string sRecFileName = this.textBoxInputFile.Text;

            if (string.IsNullOrWhiteSpace(sRecFileName))
            {
                MessageBox.Show("Please select the file first.",
                    "Missing file name", MessageBoxButton.OK, MessageBoxImage.Information);
                this.textBoxInputFile.Focus();
                this.textBoxInputFile.SelectAll();
                return;
            }

            if (!File.Exists(sRecFileName))
            {
                MessageBox.Show("File does not exist. Please select existing file.",
                    "Missing file", MessageBoxButton.OK, MessageBoxImage.Information);
                this.textBoxInputFile.Focus();
                this.textBoxInputFile.SelectAll();
                return;
            }


            // Null here means the last parse failed or has not finished yet.
            if (this.parsedFile == null)
            {
                MessageBox.Show("Please select valid file first.",
                    "Enter SREC file name", MessageBoxButton.OK, MessageBoxImage.Information);
                this.textBoxInputFile.Focus();
                this.textBoxInputFile.SelectAll();
                return;
            }

            Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog();
            saveDlg.OverwritePrompt = true;
            saveDlg.Title = "Select or enter output file name.";
            // ShowDialog returns bool?, and only an explicit true goes on; a cancelled dialog does
            // nothing.
            var r = saveDlg.ShowDialog();
            if (r == true)
            {
                //valid SREC file
                //save binary representation
                byte fillChar = (this.radioFillWithFF.IsChecked == true) ? (byte)0xFF : (byte)0x00;

                // When the radio is checked, the address mode is passed to SaveAsBinary as true.
                bool convertToZeroBasedAddress = (radioZeroAddress.IsChecked == true);

                parsedFile.SaveAsBinary(saveDlg.FileName, fillChar, convertToZeroBasedAddress);

                var w = new FileCreatedDlg_WPF() { FileName = saveDlg.FileName, Message = "Binary representation of SREC file was created successfully." };
                w.ShowDialog();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

}
