/*
 * A window that searches a user-chosen folder for duplicate files and lists each group as it is
 * reported. The click handler resets the list and counter and awaits the search. Results arrive
 * through the Found callback, which adds lines on the UI thread, and the final count is shown once
 * the await completes. On load, the window's native style is changed to remove the minimise and
 * maximise buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Runtime.InteropServices;
using Common_WPF_GUI_Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Linq.Expressions;
using SyveNor;

namespace HexViewer
{
    /// <summary>
    /// Interaction logic for FindDuplicateFiles_WPF.xaml
    /// <!--WPF_Dialog Process_Enum Done-->
    /// </summary>
    public partial class FindDuplicateFiles_WPF : Window
    {
        /// <summary>
        /// Style index and bits for the Win32 window-style calls. They are bound to the plain
        /// GetWindowLong and SetWindowLong entry points, which use int values.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000; //maximize button
        private const int WS_MINIMIZEBOX = 0x20000; //minimize button
        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        public FindDuplicateFiles_WPF()
        {
            InitializeComponent();
        }
        private void DisableMinMaxButtons(Window window)
        {
            lock (window) // not sure if this is necessary
            {
                IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                int windowLong = GetWindowLongPtr(hWnd, GWL_STYLE);
                // Clears both box bits and keeps every other style bit. For example, a style
                // containing 0x30000 loses exactly those two bits.
                SetWindowLongPtr(hWnd, GWL_STYLE, windowLong & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
            }
        }

        /// <summary>
        /// Number of duplicate groups reported in the current search. It is reset before each
        /// search and incremented only inside the Dispatcher callback.
        /// </summary>
        private int groupsFound;

        /// <summary>
        /// Asks for a folder and searches it for every file with no excluded folders, and each
        /// result is passed to Found.
        /// </summary>
        private async void buttonFindDups_Click(object sender, RoutedEventArgs e)
        {
            // A Windows Forms folder browser is used from WPF here. The using block disposes it
            // once the path has been read.
            string folder;
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                folder = dialog.SelectedPath;
            }
            // Clears results from any earlier search before the new one starts.
            listBoxDuplicates.Items.Clear();
            groupsFound = 0;
            textBlockReady.Text = "Searching " + folder;
            FindDuplicateFiles FDup = new FindDuplicateFiles();
            await FDup.FindDuplicates(FilesPath: folder, 
                                      ExcludeFolders: null, 
                                      FileMask: "*.*",
                                      Found: Found);
            // Runs only after the awaited search has finished, so the count includes every group
            // reported.
            textBlockReady.Text = "Search ended: " + groupsFound + " group(s) of duplicate files found";
        } // Click()

        /// <summary>
        /// Called on a worker thread for each group: shows its length and files in the list.
        /// </summary>
        void Found(Tuple<long, long, List<string>> s)
        {
            // Invoke runs the block on the window's thread and waits for it. List updates and the
            // counter therefore never run concurrently. A group of 3 files of 1024 bytes adds
            // "1024 bytes:" and 3 indented lines.
            Dispatcher.Invoke(() =>
            {
                groupsFound++;
                listBoxDuplicates.Items.Add(s.Item1 + " bytes:");
                foreach (string file in s.Item3)
                    listBoxDuplicates.Items.Add("    " + file);
            });
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, ProgressDialogOperationCopletedEventArgs e)
        {

        }

        /// <summary>
        /// The native handle exists by the time Loaded is raised. Before that,
        /// WindowInteropHelper.Handle is zero and the style calls would have no window to change.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DisableMinMaxButtons(this);
        }
    }
}
