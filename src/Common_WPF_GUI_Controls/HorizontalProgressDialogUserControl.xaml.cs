using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace Common_WPF_GUI_Controls
{
    /// <summary>
    /// \brief Interaction logic for HorizontalProgressDialogUserControl.xaml.</br>
    /// <remark> To use: drop the progress bar onto the main window and define progressBarDialog.ActionCompleted method.
    /// </br>The ActionCompleted method will get called when action is completed (succesly or with an error).</br>
    /// </br>To start an action:</br>
    /// await progressBarDialog.Run((CancellationToken cancelTokenSource, object[] arguments) => <method name>(cancelTokenSource, arguments), arguments);</br>
    /// <method name> is a method (e.g. custom action) that will be called as the action.</br>
    /// arguments are optional arguments that will be passed into that method.</br>
    /// In your method, to report progress in the progress bar:</br>
    /// progressBarDialog.ReportProgress(int progress, string textOver, string text);</br>
    /// progress is a number from 0 to 100 (percent complete).</br>
    /// text is shown in the text column.</br>
    /// textOver is over the progress bar.</br>
    /// In your method, to check for cancellation:</br>
    /// cancelTokenSource.ThrowIfCancellationRequested();
    /// </remark>
    /// </summary>
    public partial class HorizontalProgressDialogUserControl : UserControl
    {
        /// <summary>
        /// \brief Occurs when progress dialog control wants to indicate that progress has been completed.</br>
        /// </summary>
        public event EventHandler<ProgressDialogOperationCopletedEventArgs> ActionCompleted = delegate {};

        public Exception LastException { get; protected set; }

        public ProgressDlgResult LastProgressDlgResult { get; protected set; }

        public ProgressBar ProgressBar { get { return progressBar; } }

        public TextBlock TextOverTextBlock { get { return textOverTextBlock; } }

        public TextBlock TextTextBlock { get { return textTextBlock; } }

        private CancellationTokenSource m_CancellationTokenSource;

        private IProgress<Tuple<int, string, string>> m_Progress;

        public bool IsOperationInProgress { get; protected set; }

        /// <summary>
        /// Get / set progress bar column width.  Total column widths should add up to this dialog's width.</br>
        /// <remarks>The width can be set in pixels (e.g. 100) or
        /// one can use text-like string. For example "100" sets column's width
        /// to 100 pixels, "*" allocates all remaining space, "2*" allocates twice the space
        /// allocated to everything else (like "2fr" in CSS for grid layout).</remarks>
        /// </summary>
        public GridLength ProgressBarWidth {
            get {
                return mainGrid.ColumnDefinitions[0].Width;
            }
            set {
                mainGrid.ColumnDefinitions[0].Width = value;
            }
        }

        /// <summary>
        /// Get / set text column width.  Total column widths should add up to this dialog's width.</br>
        /// <remarks>See ProgressBarWidth remarks.</remarks>
        /// </summary>
        public GridLength TextWidth {
            get {
                return mainGrid.ColumnDefinitions[1].Width;
            }
            set {
                mainGrid.ColumnDefinitions[1].Width = value;
            }
        }

        /// <summary>
        /// Start.
        /// </summary>
        public HorizontalProgressDialogUserControl() {
            InitializeComponent();

            LastException = null;
            IsOperationInProgress = false;

            TextTextBlock.Text = "";
            TextOverTextBlock.Text = "";

            // Progress<T> captures the SynchronizationContext of the constructing thread, so the
            // control must be created on the UI thread for ReportProgress to update controls
            // safely from the background action.
            m_Progress = new Progress<Tuple<int, string, string>>(ReportProgress);
        }

        /// <summary>
        /// \brief Runs an action on this this progress dialog.
        /// </br>
        /// <param name="action">Action (method) to run.  Action is run in the background.</param>
        /// <param name="arguments">Custom arguments to pass to the action.  Optional.</param>
        /// <returns>Returns the elapsed time, which will be close to 00:00:00 if the action could not be started because it is already running.
        /// </returns>
        /// <remarks>Check with IsOperationInProgress if an action is already running.
        /// </br>Running application continues while action is running.
        /// </br>After action completes ActionCompleted event is raised.
        /// </remarks>
        /// </summary>
        public async Task<TimeSpan> Run(Func<CancellationToken, object[], Task<object>> action, params object[] arguments) {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // The flag is only read and written here and in finally with no lock, so this guard
            // holds only when Run is called from one thread, such as the UI thread. A second call
            // reports CanNotStart_OperationInProgress through ActionCompleted and still returns
            // normally.
            if (IsOperationInProgress) {
                ActionCompleted(this, new ProgressDialogOperationCopletedEventArgs(ProgressDlgResult.CanNotStart_OperationInProgress, stopWatch.Elapsed));
                return stopWatch.Elapsed;
            }

            IsOperationInProgress = true;
            try {
                object result = null;
                // The source is disposed as soon as the action finishes or throws. Until then
                // Cancel can reach it through m_CancellationTokenSource.
                using (m_CancellationTokenSource = new CancellationTokenSource()) {
                    // The action runs on a thread-pool thread, so it must not touch UI elements
                    // directly and must use ReportProgress instead.
                    result = await Task.Run(() => action(m_CancellationTokenSource.Token, arguments));
                }
                // Cleared before raising ActionCompleted so that Cancel called from a handler does
                // nothing instead of touching a disposed source.
                m_CancellationTokenSource = null;
                ActionCompleted(this, new ProgressDialogOperationCopletedEventArgs(ProgressDlgResult.Success, stopWatch.Elapsed, null, result));
            }
            catch (OperationCanceledException) {
                ActionCompleted(this, new ProgressDialogOperationCopletedEventArgs(ProgressDlgResult.UserCancelled, stopWatch.Elapsed));
            }
            catch (Exception ex) {
                // An exception thrown by an ActionCompleted handler in the success path also lands
                // here, so ActionCompleted can be raised a second time with Error.
                ActionCompleted(this, new ProgressDialogOperationCopletedEventArgs(ProgressDlgResult.Error, stopWatch.Elapsed, ex));
            }
            finally {
                m_CancellationTokenSource = null;
                // IsOperationInProgress stays true while ActionCompleted handlers run, so a Run
                // started from a handler is rejected.
                IsOperationInProgress = false;
            }
            // The elapsed time includes the time spent in ActionCompleted handlers.
            return stopWatch.Elapsed;
        }

        /// <summary>
        /// \brief Used to cancel the currently running action.    
        /// </br><remark>
        /// See Running action for an usage example.</br></remark>
        /// </summary>
        public void Cancel() {
            // This is null when no action is running, so calling Cancel then does nothing.
            if (m_CancellationTokenSource != null) {
                m_CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// \brief Call this method from the action (Running method) to update progress bar and texts in the dialog.
        /// </br>
        /// <remark>The action has to accept a CancellationToken and call stopAll.ThrowIfCancellationRequested() method to check for cancellation.
        /// </br>For example:
        /// </br>private async Task<Tuple<bool, int>> ExtendDataRows4Action(CancellationToken stopAll, DataTable tableToFillOut, DateTime begin, DateTime end) {
        /// </br>    ...</br>
        /// </br>    stopAll.ThrowIfCancellationRequested();</br>
        /// </br>    ...</br>
        /// </br>}</br>
        /// </br>And it has to call progressBarDialog.ReportProgress to update the dialog (progress bar, texts).
        /// </br>For example:
        /// </br>private async Task<Tuple<bool, int>> ExtendDataRows4Action(CancellationToken stopAll, DataTable tableToFillOut, DateTime begin, DateTime end) { </br>
        /// </br>    ...</br>
        /// </br>    progressBarDialog.ReportProgress(i + 1, String.Format("Adding row {0} ({1}/{2}).", DateTimeHelperT.DateTimeToIsoString(newRow.m_RecId.m_TimeInterval.m_Begin), i + 1, delta), ""); </br>
        /// </br>    ...</br>
        /// </br>}</br>
        /// </remark>
        /// </summary>
        public void ReportProgress(int intValue, string textOver, string text) {
            // This can be called from any thread. Report posts to the captured context, and
            // updates may show up after Run has already completed.
            m_Progress.Report(Tuple.Create(intValue, textOver, text));
        }

        private void ReportProgress(Tuple<int, string, string> value) {
            progressBar.Value = value.Item1;
            textOverTextBlock.Text = value.Item2;
            textTextBlock.Text = value.Item3;
        }
    }

    public class ProgressDialogOperationCopletedEventArgs : EventArgs
    {
        public ProgressDlgResult DialogResult { get; protected set; }

        public TimeSpan ElepsedTime { get; protected set; }

        /// <summary>
        /// \brief Exception, if the operation was with an error.</br>
        /// <remarks>The exception is passed back from the "Operation" result after the operation was aborted due to an exception.
        /// </remarks>
        /// </summary>
        public Exception Exception { get; protected set; }

        /// <summary>
        /// \brief Result of the operation.</br>
        /// <remarks>If an error occured operation results could not be returned, the property is null and Exception property contains the exception.</remarks>
        /// </summary>
        public object OperationResult { get; protected set; }

        /// <summary>
        /// Run never passes this argument, so the value is always -1 for events raised by this
        /// control.
        /// </summary>
        public int ItemsProcessed { get; protected set; }

        public ProgressDialogOperationCopletedEventArgs(ProgressDlgResult dialogResult, TimeSpan elepsedTime, Exception exception = null, object opertionResult = null, int itemsProcessed = -1) {
            Exception = exception;
            DialogResult = dialogResult;
            ElepsedTime = elepsedTime;
            ItemsProcessed = itemsProcessed;
            OperationResult = opertionResult;
        }
    }
}
