/*
 * A WPF dialog that shows a description of one encryption algorithm and lets the user drag the
 * window from anywhere except its buttons. ShowInfo picks which of five text blocks is shown. The
 * preview mouse handler and IsInButton together decide whether a left press starts a window drag.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Management;

namespace HexViewer
{
    /// <summary>
    /// Interaction logic for EncryptDecryptFileAlgoInfo_WPF.xaml
    /// </summary>
    public partial class EncryptDecryptFileAlgoInfo_WPF : Window
    {
        const uint WM_SYSCOMMAND = 0x0112;
        const uint WM_LBUTTONUP = 0x0202;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);




        public EncryptDecryptFileAlgoInfo_WPF()
        {
            InitializeComponent();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            return;
        }



        /// <summary>
        /// Each member pairs with exactly one text block in ShowInfo; adding a member without a
        /// matching case leaves every block hidden.
        /// </summary>
        public enum EncriptionAlgo
        {
            AES,
            DES,
            RC2,
            Rijndael,
            TripeDES
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Every block is collapsed first so that repeated calls leave only one visible. A value
        /// outside the enum, such as (EncriptionAlgo)9, matches no case and leaves all five
        /// collapsed.
        /// </summary>
        public void ShowInfo(EncriptionAlgo algo)
        {
            textBlockAES.Visibility = System.Windows.Visibility.Collapsed;
            textBlockDES.Visibility = System.Windows.Visibility.Collapsed;
            textBlockRC2.Visibility = System.Windows.Visibility.Collapsed;
            textBlockRijndael.Visibility = System.Windows.Visibility.Collapsed;
            textBlockTripeDES.Visibility = System.Windows.Visibility.Collapsed;

            switch(algo)
            {
                case EncriptionAlgo.AES:
                    textBlockAES.Visibility = System.Windows.Visibility.Visible;
                    break;
                case EncriptionAlgo.DES:
                    textBlockDES.Visibility = System.Windows.Visibility.Visible;
                    break;
                case EncriptionAlgo.RC2:
                    textBlockRC2.Visibility = System.Windows.Visibility.Visible;
                    break;
                case EncriptionAlgo.Rijndael:
                    textBlockRijndael.Visibility = System.Windows.Visibility.Visible;
                    break;
                case EncriptionAlgo.TripeDES:
                    textBlockTripeDES.Visibility = System.Windows.Visibility.Visible;
                    break;

            }
        }

        /// <summary>
        /// The preview event reaches the window before its children, and leaving Handled false lets
        /// the press continue to them.
        /// </summary>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;

            // DragMove needs the left button to be down, so the state is checked as well as which
            // button changed. Presses inside a button are skipped so its click still fires.
            if (e.ChangedButton == MouseButton.Left
                && e.LeftButton == MouseButtonState.Pressed
                && !IsInButton(e.OriginalSource as DependencyObject))
            {
                DragMove();
            }
        }

        private static bool IsInButton(DependencyObject d)
        {
            while (d != null)
            {
                if (d is ButtonBase)
                    return true;
                // VisualTreeHelper.GetParent accepts only visual elements, so other elements, such
                // as a Run inside text, climb through the logical tree. A null start or reaching
                // the root returns false.
                d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            }
            return false;
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
    }
}
