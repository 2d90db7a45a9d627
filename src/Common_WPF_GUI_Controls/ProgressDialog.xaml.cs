/*
 * Shows a movable progress window with a percentage, a remaining-time line and a header message,
 * and lets the user ask for cancellation through a token source the caller supplies. Closing is
 * blocked, so the cancel button signals the work instead of dismissing the window.
 * CancellationTokenSource must be assigned before the button can be clicked.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common_WPF_GUI_Controls
{
   /// <summary>
   /// Interaction logic for ProgressDialog.xaml
   /// </summary>
   public partial class ProgressDialog : Window
   {
      #region Public Properties

      public int ProgressPercentage
      {
         // Reads back the bar's double value truncated to int, so 42.7 returns 42.
         get { return (int)progressBar.Value; }
         set
         {
            textBlockProgress.Text = string.Format("Progress: {0}%", value);
            progressBar.Value = value;
            this.Refresh();
         }
      }

      public TimeSpan TimeRemining
      {
         // Uses the default TimeSpan format, so 90 seconds shows as 00:01:30.
         set { textBlockTimeRemaining.Text = string.Format("Time remaining: {0}", value); }
      }

      #endregion

      public CancellationTokenSource CancellationTokenSource { get; set; }

      #region Constructor
      public ProgressDialog()
      {
         InitializeComponent();
      }
      #endregion

      private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Every close request raised through Closing is cancelled, so closing the window never
         // dismisses it.
         e.Cancel = true;
      }

      #region MouseDown Event

      private void Window_MouseDown(object sender, MouseButtonEventArgs e)
      {
         // DragMove only works while the left button is down, so only a left click starts a drag.
         if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
            this.DragMove();
      }
      #endregion

      #region CancelButton_Click Event

      private void Button_Click(object sender, RoutedEventArgs e)
      {
         // Only signals the token; the dialog stays open.
         CancellationTokenSource.Cancel();
      }

      #endregion

      public string Message
      {
         get
         {
            return textBlockHeder.Text;
         }
         set
         {
            textBlockHeder.Text = value;
         }
      }

   }
}
