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
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000; //maximize button
        private const int WS_MINIMIZEBOX = 0x20000; //minimize button
        /// <summary>
        /// Binds to GetWindowLong and SetWindowLong, which take and return 32-bit style values.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("User32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLongPtr(IntPtr hWnd, int nIndex, int dwNewLong);

        public FindDuplicateFiles_WPF()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clears the minimize and maximize bits from the window style and keeps all other bits. It
        /// needs a native handle, so it runs from Loaded.
        /// </summary>
        private void DisableMinMaxButtons(Window window)
        {
            lock (window) // not sure if this is necessary
            {
                IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
                int windowLong = GetWindowLongPtr(hWnd, GWL_STYLE);
                SetWindowLongPtr(hWnd, GWL_STYLE, windowLong & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
            }
        }

        /// <summary>
        /// Searches a fixed folder for every file with no excluded folders, and each result is
        /// passed to Found.
        /// </summary>
        private async void buttonFindDups_Click(object sender, RoutedEventArgs e)
        {
            FindDuplicateFiles FDup = new FindDuplicateFiles();
            await FDup.FindDuplicates(FilesPath: @"C:\xen\", 
                                      ExcludeFolders: null, 
                                      FileMask: "*.*",
                                      Found: Found);
        } // Click()

        void Found(Tuple<long, long, List<string>> s)
        {
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
                
        }

        private void HorizontalProgressDialogUserControl_ActionCompleted(object sender, ProgressDialogOperationCopletedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists by Loaded but not in the constructor, so the style change
            // is made here.
            DisableMinMaxButtons(this);
        }
    }
}
