/*
 * Lets the user choose a bitwise operation, one or two input files with an optional byte range in
 * each, and an output file, then validates those choices and asks the host to close. Typing or
 * picking a source path builds a FileInfo, shows its size and resets that file's range editor to
 * cover the whole file. File and range changes re-evaluate whether cycling the second file may be
 * offered. Choosing an operation changes which panels are shown and refreshes a one-byte preview
 * computed from two sample bytes. OK runs its checks in a fixed order and raises
 * DialogCloseRequest with true only when all of them pass, while Cancel raises false; the host
 * then reads the choices through the read-only properties.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Common_WPF_FileUtilities;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// Interaction logic for FileLogicalOperations.xaml
    /// </summary>
    public partial class FileLogicalOperations : UserControl
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check even when no
        /// host has subscribed.
        /// </summary>
        public event EventHandler<DialogResultEventArgs> DialogCloseRequest = delegate { };

        #region Class memeber variables
        /// <summary>
        /// Stays at the enum's default value until the action combo box reports a selection.
        /// RecalculateSample, buttonOK_Click and FileAction all read it.
        /// </summary>
        private BitwiseLogicalOperations m_CurrentOperation;
        /// <summary>
        /// Assigned through the ref parameter of ApplyFileSpecChange whenever the first source text
        /// parses as a path. It can therefore point at a missing or empty file, and CheckFile
        /// rejects those cases when OK is pressed.
        /// </summary>
        private FileInfo m_FirstInputFile = null;
        private FileInfo m_SecondInputFile = null;
        /// <summary>
        /// One dialog is shared by all three pickers. Each picker sets CheckFileExists before
        /// showing it, and each successful pick moves InitialDirectory to that file's folder, so
        /// the next picker opens there.
        /// </summary>
        private Microsoft.Win32.OpenFileDialog m_OpenFileDlg = null;
        #endregion

        #region Class constructors
        ///<summary>FileLogicalOperations - public class constructor</summary>
        public FileLogicalOperations()
        {
            this.InitializeComponent();

            // Address ranges use unsigned 64-bit values
            firstFileAddressRange.NumericType = typeof(UInt64);
            secondFileAddressRange.NumericType = typeof(UInt64);


            // Used for source and destination file selection
            m_OpenFileDlg = new Microsoft.Win32.OpenFileDialog();
            m_OpenFileDlg.Filter = "All files (*.*)|*.*";
            m_OpenFileDlg.Multiselect = false;
            m_OpenFileDlg.CheckFileExists = true;
            m_OpenFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);


            // Next(0xFF) returns 0 through 254, so each sample byte starts at a random value in
            // that range and the preview has something to show before the user edits it.
            Random rdn = new Random();
            this.Input1SampleByte.Value = (byte)rdn.Next(0xFF);
            this.Input2SampleByte.Value = (byte)rdn.Next(0xFF);

            // Hide range selections
            SetRangeSelectionVisibility(stackPanelFirstFileSelectionRange, groupBoxSelectFirstFileRange, false);
            SetRangeSelectionVisibility(stackPanelSecondFileSelectionRange, groupBoxSelectSecondFileRange, false);
        }
        #endregion

        #region Class properties

        /// <summary>
        /// An indeterminate (null) checkbox state counts as false.
        /// </summary>
        public bool SaveSelectedBytesOnly
        {
            get
            {
                bool? val = saveAffecterbytesOnly.IsChecked;
                if (val == true)
                    return true;
                return false;
            }
        }
        public FileInfo InputFile1
        {
            get
            {
                return m_FirstInputFile;
            }
        }

        public FileInfo InputFile2
        {
            get
            {
                return m_SecondInputFile;
            }
        }

        public string OutputFile
        {
            get
            {
                return textBoxDestinationFile.Text;
            }
        }

        public BitwiseLogicalOperations FileAction
        {
            get
            {
                return m_CurrentOperation;
            }
        }

        /// <summary>
        /// Returns false for null, the state that SetCycleCheckBoxVisibility sets whenever cycling
        /// is not allowed.
        /// </summary>
        public bool CycleFile2
        {
            get
            {
                if (checkBoxCycleFile.IsChecked.HasValue)
                    return checkBoxCycleFile.IsChecked.Value;
                return false;
            }
        }

        /// <summary>
        /// Read directly from the range control, which the source text handlers reset to 0 through
        /// Length - 1 for every newly loaded file.
        /// </summary>
        public Int64 File1StartAddress
        {
            get
            {
                return firstFileAddressRange.LowValue;

            }
        }

        public Int64 File1EndAddress
        {
            get
            {
                return firstFileAddressRange.HighValue;
            }
        }

        public Int64 File2StartAddress
        {
            get
            {
                return secondFileAddressRange.LowValue;
            }
        }

        public Int64 File2Endddress
        {
            get
            {
                return secondFileAddressRange.HighValue;
            }
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Adds 63 items holding 1 through 63, so the item at index i holds i + 1. All items start
        /// collapsed with the value 1 selected; comboBoxShiftGroupSize_SelectionChanged later
        /// reveals the ones the chosen group size allows.
        /// </summary>
        private void InitializeComboBoxBitsToShift()
        {
            for (Int32 i = 1; i < 64; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                if (i == 1)
                    item.IsSelected = true;
                item.Visibility = Visibility.Collapsed;
                item.Content = i;
                this.comboBoxBitsToShift.Items.Add(item);
            }
        }
        #endregion

        /// <summary>
        /// Maps the chosen item's text to an operation, shows only the panels that operation uses,
        /// and refreshes the sample preview.
        /// </summary>
        private void cmboAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {

                ComboBoxItem item = e.AddedItems[0] as ComboBoxItem;
                if (item != null)
                {

                    // Text that matches no case leaves the previous operation in place, and the
                    // switch below then re-applies that operation's layout.
                    switch ((item.Content as String))
                    {
                        case "AND":
                            { m_CurrentOperation = BitwiseLogicalOperations.AND; break; }
                        case "NAND":
                            { m_CurrentOperation = BitwiseLogicalOperations.NAND; break; }
                        case "NOR":
                            { m_CurrentOperation = BitwiseLogicalOperations.NOR; break; }
                        case "OR":
                            { m_CurrentOperation = BitwiseLogicalOperations.OR; break; }
                        case "XNOR":
                            { m_CurrentOperation = BitwiseLogicalOperations.XNOR; break; }
                        case "XOR":
                            { m_CurrentOperation = BitwiseLogicalOperations.XOR; break; }
                        case "NOT":
                            { m_CurrentOperation = BitwiseLogicalOperations.NOT; break; }
                        case "Logical Shift":
                            { m_CurrentOperation = BitwiseLogicalOperations.Logical_Shift; break; }
                    }


                    // NOT uses only the first input. Logical Shift uses the first input plus a bit
                    // count. Every other operation shows the second file and the second sample.
                    switch (m_CurrentOperation)
                    {
                        case BitwiseLogicalOperations.NOT:
                            {
                                // These null checks cover the case where this handler runs before
                                // the named elements exist, as can happen while
                                // InitializeComponent is still building the XAML.
                                if (secondFileSelection != null)
                                    secondFileSelection.Visibility = System.Windows.Visibility.Collapsed;
                                if(shiftBitSelection != null)
                                    shiftBitSelection.Visibility = System.Windows.Visibility.Collapsed;
                                if (input2Panel != null)
                                    input2Panel.Visibility = System.Windows.Visibility.Collapsed; 
                                break ;
                            }
                        case BitwiseLogicalOperations.Logical_Shift:
                            {
                                if (secondFileSelection != null)
                                    secondFileSelection.Visibility = System.Windows.Visibility.Collapsed;
                                if (shiftBitSelection != null)
                                    shiftBitSelection.Visibility = System.Windows.Visibility.Visible;
                                if (input2Panel != null)
                                    input2Panel.Visibility = Visibility.Collapsed;                               
                                break;
                            }
                        default:
                            {
                                if (secondFileSelection != null)
                                    secondFileSelection.Visibility = System.Windows.Visibility.Visible;
                                if (shiftBitSelection != null)
                                    shiftBitSelection.Visibility = System.Windows.Visibility.Collapsed;
                                if (input2Panel != null)
                                    input2Panel.Visibility = Visibility.Visible;  
                                break;
                            }
                    }
            

                    // The same loading-time guard applies here, because RecalculateSample reads
                    // the sample controls without checking them.
                    if (Input1SampleByte != null)
                    {
                        RecalculateSample();
                    }

                }
            }
        }



        private void Input1SampleByte_ValueChanged(object sender, EventArgs e)
        {
            RecalculateSample();
        }

        /// <summary>
        /// Rebuilds the first input from the typed path. A usable, non-empty file reveals the range
        /// group and the open-with button and resets the range to cover the whole file.
        /// </summary>
        private void textBoxSourceFile1_TextChanged(object sender, TextChangedEventArgs e)
        {
            FileInfo fileInfo = ApplyFileSpecChange(textBoxSourceFile1, firstSourceFileSize, ref m_FirstInputFile);
            if (fileInfo == null || fileInfo.Length == 0)
            {
                groupBoxSelectFirstFileRange.Visibility = Visibility.Collapsed;
                srcFile1OpenWith.Visibility = Visibility.Collapsed;
            }
            else
            {
                groupBoxSelectFirstFileRange.Visibility = Visibility.Visible;

                firstFileAddressRange.Minimum = 0;
                // The range uses inclusive offsets, so a 1000-byte file runs from 0 to 999.
                firstFileAddressRange.Maximum = fileInfo.Length - 1;
                firstFileAddressRange.LowValue = 0;
                firstFileAddressRange.HighValue = fileInfo.Length - 1;
                srcFile1OpenWith.Visibility = Visibility.Visible;
            }
        }

        private void checkBoxSelectFirstFileRange_Checked(object sender, RoutedEventArgs e)
        {
            SetRangeSelectionVisibility(stackPanelFirstFileSelectionRange, groupBoxSelectFirstFileRange, true);
        }

        private void checkBoxSelectFirstFileRange_Unchecked(object sender, RoutedEventArgs e)
        {
            SetRangeSelectionVisibility(stackPanelFirstFileSelectionRange, groupBoxSelectFirstFileRange, false);
        }

        /// <summary>
        /// Shows or collapses the range editor grid and draws the group border only while the grid
        /// is shown: 1 pixel when shown, none when hidden.
        /// </summary>
        private void SetRangeSelectionVisibility(Grid grid, GroupBox groupBox, bool visible)
        {
            grid.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            groupBox.BorderThickness = new Thickness(visible? 1 :0);
        }

        /// <summary>
        /// Works like the first-file handler but updates the second input, its size text, its range
        /// group and its open-with button.
        /// </summary>
        private void textBoxSourceFile2_TextChanged(object sender, TextChangedEventArgs e)
        {
            FileInfo fileInfo = ApplyFileSpecChange(textBoxSourceFile2, secondSourceFileSize, ref m_SecondInputFile);
            if (fileInfo == null || fileInfo.Length == 0)
            {
                groupBoxSelectSecondFileRange.Visibility = Visibility.Collapsed;
                srcFile2OpenWith.Visibility = Visibility.Collapsed;
            }
            else
            {
                groupBoxSelectSecondFileRange.Visibility = Visibility.Visible;
                secondFileAddressRange.Minimum = 0;
                secondFileAddressRange.Maximum = fileInfo.Length - 1;
                secondFileAddressRange.LowValue = 0;
                secondFileAddressRange.HighValue = fileInfo.Length - 1;
                srcFile2OpenWith.Visibility = Visibility.Visible;
            }
        }

        private void comboBoxBitsToShift_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Limits the visible shift amounts to what the chosen group size allows. The size is read
        /// from the item's Tag as a byte count, and a group of n bytes allows shifts from 1 to
        /// n*8-1.
        /// </summary>
        private void comboBoxShiftGroupSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The shift list is filled on the first group change, so it exists before the loops
            // below index into it.
            if (this.comboBoxBitsToShift.Items.Count == 0)
                InitializeComboBoxBitsToShift();

            if (e.AddedItems.Count > 0)
            {
                // The Tag must hold a numeric string, otherwise Parse throws.
                Int32 shiftGroup = Int32.Parse((string)(e.AddedItems[0] as ComboBoxItem).Tag);
                Int32 removedGroup = -1;
                Int32 firstRemove = 0;
                if (e.RemovedItems.Count > 0)
                {
                    removedGroup = Int32.Parse((string)(e.RemovedItems[0] as ComboBoxItem).Tag);
                    // Index of the first item that was hidden under the old group. For example, an
                    // old group of 1 gives 7, the item holding 8.
                    firstRemove = removedGroup * 8 - 1;
                }
                // Index of the first item to hide under the new group. A group of 2 gives 15, the
                // item holding 16, so the values 1 to 15 stay visible.
                Int32 firstDisable = shiftGroup * 8 - 1;
                // When the group shrinks, every item from firstDisable to the end is deselected
                // and hidden. If the selected amount was among them, the selection moves to the
                // largest amount still allowed. For example, going from 4 to 2 hides indexes 15 to
                // 62 and selects index 14, which holds 15.
                if (removedGroup > shiftGroup)
                {
                    bool reselect = false;
                    for (int h = this.comboBoxBitsToShift.Items.Count - 1; h >= firstDisable; h--)
                    {
                        ComboBoxItem item = (ComboBoxItem)this.comboBoxBitsToShift.Items[h];
                        if (item.IsSelected)
                        {
                            reselect = true;
                            item.IsSelected = false;
                        }
                        item.Visibility = Visibility.Collapsed;

                    }
                    if (reselect)
                    {
                        ComboBoxItem item = (ComboBoxItem)this.comboBoxBitsToShift.Items[firstDisable - 1];
                        item.IsSelected = true;
                    }
                }
                else
                {
                    // When the group grows, or on the first selection with nothing removed, items
                    // from firstRemove up to firstDisable - 1 are revealed. Going from 1 to 2
                    // shows indexes 7 to 14, the values 8 to 15. On the first selection
                    // firstRemove is 0, so everything up to the limit appears.
                    for (int h = firstRemove; h < firstDisable; h++)
                    {
                        ComboBoxItem item = (ComboBoxItem)this.comboBoxBitsToShift.Items[h];
                        item.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Turns off the existence check because the output may be a new file. Picking an existing
        /// file only warns that it will be overwritten and still accepts it.
        /// </summary>
        private void buttonSelectDestinationFile_Click(object sender, RoutedEventArgs e)
        {
            m_OpenFileDlg.CheckFileExists = false;
            if (m_OpenFileDlg.ShowDialog() == true)
            {
                m_OpenFileDlg.InitialDirectory = Path.GetDirectoryName(m_OpenFileDlg.FileName);
                if (File.Exists(m_OpenFileDlg.FileName))
                {
                    MessageBox.Show("You selected existing file. If you proceed with your selection file will be overwritten.", "File already exists", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                textBoxDestinationFile.Text = m_OpenFileDlg.FileName;
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogCloseRequest(this, new DialogResultEventArgs(false));
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which focuses the box to
        /// correct: the first input, the second input unless the operation is NOT, a non-blank
        /// destination, the destination folder, then the file name characters.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckFile(m_FirstInputFile, textBoxSourceFile1, "Input File #1")) return;
            if (m_CurrentOperation != BitwiseLogicalOperations.NOT)
            {
                if (!CheckFile(m_SecondInputFile, textBoxSourceFile2, "Input File #2")) return;
            }


            if (string.IsNullOrWhiteSpace(textBoxDestinationFile.Text))
            {
                MessageBox.Show("Destination file needs to be populated", "No destination file provided.", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBoxDestinationFile.Focus();
                return;
            }

            // A missing destination directory is created before the dialog closes. Any failure,
            // a path that cannot be parsed included, keeps the dialog open and shows the error.
            try
            {
                string directory = Path.GetDirectoryName(textBoxDestinationFile.Text);
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            catch (Exception e0)
            {
                MessageBox.Show($"Cannot create destination directory due to the following error:\n{e0.Message}", "Cannot create destination directory", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBoxDestinationFile.Focus();
                textBoxDestinationFile.SelectAll();
                return;
            }

            // Only the last path segment is checked against the characters that a file name may
            // not contain.
            string filename = Path.GetFileName(textBoxDestinationFile.Text);

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                if (filename.Contains(c))
                {
                    MessageBox.Show("File name contains invalid characters.", "Cannot create destination file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    textBoxDestinationFile.Focus();
                    textBoxDestinationFile.SelectAll();
                    return;
                }
            }
            // Reached only after every check above has passed.
            DialogCloseRequest(this, new DialogResultEventArgs(true));
        }

        /// <summary>
        /// Turns the existence check back on after the destination picker switched it off. Setting
        /// Text raises this box's TextChanged event.
        /// </summary>
        private void buttonSelectSourceFile2_Click(object sender, RoutedEventArgs e)
        {
            m_OpenFileDlg.CheckFileExists = true;
            if (m_OpenFileDlg.ShowDialog() == true)
            {
                m_OpenFileDlg.InitialDirectory = Path.GetDirectoryName(m_OpenFileDlg.FileName);
                textBoxSourceFile2.Text = m_OpenFileDlg.FileName;

            }
        }

        private void buttonSelectSourceFile1_Click(object sender, RoutedEventArgs e)
        {
            m_OpenFileDlg.CheckFileExists = true;
            if (m_OpenFileDlg.ShowDialog() == true)
            {
                m_OpenFileDlg.InitialDirectory = Path.GetDirectoryName(m_OpenFileDlg.FileName);
                textBoxSourceFile1.Text = m_OpenFileDlg.FileName;

            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }


        /// <summary>
        /// Shows the chosen operation applied to the two sample bytes. The ~ operator works on int,
        /// so the byte cast keeps the low 8 bits. With 0xF0 and 0x3C the results are: AND 0x30,
        /// NAND 0xCF, OR 0xFC, NOR 0x03, XOR 0xCC, XNOR 0x33, NOT 0x0F.
        /// </summary>
        private void RecalculateSample()
        {
            byte sample1 = this.Input1SampleByte.Value;
            byte sample2 = this.Input2SampleByte.Value;

            switch (m_CurrentOperation)
            {
                case BitwiseLogicalOperations.AND:
                    this.ResultSampleByte.Value = (byte)(sample1 & sample2);
                    return;
                case BitwiseLogicalOperations.NAND:
                    this.ResultSampleByte.Value = (byte)(~(sample1 & sample2));
                    return;
                case BitwiseLogicalOperations.OR:
                    this.ResultSampleByte.Value = (byte)(sample1 | sample2);
                    return;
                case BitwiseLogicalOperations.NOR:
                    this.ResultSampleByte.Value = (byte)(~(sample1 | sample2));
                    return;
                case BitwiseLogicalOperations.XOR:
                    this.ResultSampleByte.Value = (byte)(sample1 ^ sample2);
                    return;
                case BitwiseLogicalOperations.XNOR:
                    this.ResultSampleByte.Value = (byte)(~(sample1 ^ sample2));
                    return;
                case BitwiseLogicalOperations.NOT:
                    this.ResultSampleByte.Value = (byte)(~sample1);
                    return;
                // For Logical Shift the result sample keeps its previous value.
                case BitwiseLogicalOperations.Logical_Shift:
                    break;
            }
        }


        /// <summary>
        /// Returns true only when a file was chosen, exists, holds at least one byte and has a full
        /// path different from the destination. Each failure shows a message and focuses the box to
        /// fix; for the last check that is the destination box.
        /// </summary>
        private bool CheckFile(FileInfo fileInfo, TextBox textBox, string descriptiveName)
        {
            if (fileInfo == null)
            {
                MessageBox.Show($"Please select {descriptiveName}", "Missing file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBox.Focus();
                return false;
            }
            if (!fileInfo.Exists)
            {
                MessageBox.Show($"{descriptiveName} does not exist. Please select existing file.", "Missing file", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBox.Focus();
                textBox.SelectAll();
                return false;
            }
            if (fileInfo.Length == 0)
            {
                MessageBox.Show($"{descriptiveName} has zero bytes. Please select file containing at least one byte.", "File is to short", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBox.Focus();
                textBox.SelectAll();
                return false;
            }


            // Exact string comparison between the full path and the trimmed destination text.
            if (fileInfo.FullName == textBoxDestinationFile.Text.Trim())
            {
                MessageBox.Show($"Destination file name is identical to the source file name. Please select distinct names.", "Invalid file selected", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                textBoxDestinationFile.Focus();
                textBoxDestinationFile.SelectAll();
                return false;

            }
            return true;

        }


        /// <summary>
        /// Assigns fileInfo through ref before reading its length. The caller's field therefore
        /// holds the new FileInfo even when null is returned for an empty or unreadable file; only
        /// a throwing constructor leaves the old value in place. On success the method shows the
        /// size and re-evaluates cycling.
        /// </summary>
        private FileInfo ApplyFileSpecChange(TextBox textBoxWithFileSpec, TextBlock textBlockWithLength, ref FileInfo fileInfo)
        {



            try
            {
                fileInfo = new FileInfo(textBoxWithFileSpec.Text);
                // On this path the size text is left as it was.
                if (fileInfo.Length == 0)
                {
                    MessageBox.Show($"{textBoxWithFileSpec.Text} has zero bytes. Please select file containing at least one byte.", "File is to short", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return null;
                }
            }
            catch
            {
                textBlockWithLength.Text = String.Empty;
                return null;
            }
            // Uses the current culture's group separators. For example, 1048576 shows as "Size:
            // 1,048,576 bytes." where the separator is a comma.
            textBlockWithLength.Text = string.Format("Size: {0:###,##0} bytes.", fileInfo.Length);
            // Runs before the caller resets the range controls for the new file, so it compares
            // the range values current at this moment.
            SetCycleCheckBoxVisibility();


            return fileInfo;
        }


        /// <summary>
        /// Cycling is offered only when both inputs are set and the first range spans more than the
        /// second, measured as High - Low. For example, 0 to 999 against 0 to 99 (999 &gt; 99)
        /// enables it. Otherwise the box is disabled and set to null, which CycleFile2 reads as
        /// false.
        /// </summary>
        private void SetCycleCheckBoxVisibility()
        {
            if (m_FirstInputFile != null && m_SecondInputFile != null && (firstFileAddressRange.HighValue - firstFileAddressRange.LowValue) > (secondFileAddressRange.HighValue - secondFileAddressRange.LowValue))
            {
                this.checkBoxCycleFile.IsEnabled = true;
                // Turns the null left by the disabled branch into unchecked, while an existing
                // true or false is kept.
                this.checkBoxCycleFile.IsChecked = this.checkBoxCycleFile.IsChecked == null ? false : this.checkBoxCycleFile.IsChecked;
                this.checkBoxCycleFileText.IsEnabled = true;
            }
            else
            {
                this.checkBoxCycleFile.IsEnabled = false;
                this.checkBoxCycleFile.IsChecked = null;
                this.checkBoxCycleFileText.IsEnabled = false;
            }
        }

        private void checkBoxSelectSecondFileRange_Checked(object sender, RoutedEventArgs e)
        {
            SetRangeSelectionVisibility(stackPanelSecondFileSelectionRange, groupBoxSelectSecondFileRange, true);
        }

        private void checkBoxSelectSecondFileRange_Unchecked(object sender, RoutedEventArgs e)
        {
            SetRangeSelectionVisibility(stackPanelSecondFileSelectionRange, groupBoxSelectSecondFileRange, false);
        }

        /// <summary>
        /// Shows High - Low as the selection length, so 0 to 999 shows 999. Cycling is then
        /// re-checked because the first span changed.
        /// </summary>
        private void firstFileAddressRange_LowValueChaged(object sender, EventArgs e)
        {
            firstFileSelectionLength.Text = String.Format("{0:###,##0}", (firstFileAddressRange.HighValue - firstFileAddressRange.LowValue));
            this.SetCycleCheckBoxVisibility();
        }

        private void firstFileAddressRange_HighValueChaged(object sender, EventArgs e)
        {
            firstFileSelectionLength.Text = String.Format("{0:###,##0}", (firstFileAddressRange.HighValue - firstFileAddressRange.LowValue));
            this.SetCycleCheckBoxVisibility();
        }

        /// <summary>
        /// The second range shows no length text; its changes only affect whether cycling is
        /// allowed.
        /// </summary>
        private void secondFileAddressRange_LowValueChaged(object sender, EventArgs e)
        {
            this.SetCycleCheckBoxVisibility();
        }

        private void secondFileAddressRange_HighValueChaged(object sender, EventArgs e)
        {
            this.SetCycleCheckBoxVisibility();
        }

        /// <summary>
        /// Passes the box text exactly as typed. The text handler makes this button visible only
        /// after that text loads as a non-empty file.
        /// </summary>
        private void srcFile1OpenWith_Click(object sender, RoutedEventArgs e)
        {
            SyveNor.Utils.OpenWith(textBoxSourceFile1.Text);
        }

        private void srcFile2OpenWith_Click(object sender, RoutedEventArgs e)
        {
            SyveNor.Utils.OpenWith(textBoxSourceFile2.Text);
        }
    }

    /// <summary>
    /// Carries the outcome of DialogCloseRequest: true from OK once every check passes, false from
    /// Cancel.
    /// </summary>
    public sealed class DialogResultEventArgs : EventArgs
    {
        public bool DialogResult { get; private set; }
        
        public DialogResultEventArgs(bool dialogResult)
        {
            this.DialogResult = dialogResult;
        }
    }
}
