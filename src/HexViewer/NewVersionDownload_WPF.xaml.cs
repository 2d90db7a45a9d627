/*
 * A WPF dialog that tells the user a newer program version exists and can download its installer
 * into a per-user temp folder, then run it. The caller sets Pvs, which fills the version text and
 * the targets of both hyperlinks. Clicking the download link starts an asynchronous WebClient
 * download that reports progress to the bar and finishes in OnFileLoaded. The shared m_WebClient
 * field lets the Close button and window closing cancel a running download instead of closing.
 */
using static SyveNor.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Common_Globalization;

namespace HexViewer
{
    /// <summary>
    /// Interaction logic for NewVersionDownload_WPF.xaml
    /// </summary>
    public partial class NewVersionDownload_WPF : System.Windows.Window
    {
        /// <summary>
        /// Update details shown in the dialog; assigned only through Pvs.
        /// </summary>
        private ProgramVersionUpdate m_pvs;
        /// <summary>
        /// Client of the most recent download, kept so IsBusy checks can request cancellation; null
        /// until a download starts.
        /// </summary>
        private WebClient m_WebClient;

        public NewVersionDownload_WPF()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the named controls exist only once the XAML
            // is loaded.
            ApplyLanguage();
        }

        void ApplyLanguage()
        {
            this.Title = CommonGlobalization.Instance.Translate("<!--NewerVersion-->New Program Version Is Available For Download"); 
            this.textBlockNewerVersion.Text= CommonGlobalization.Instance.Translate("<!--NewerVersion-->There is new version of 'Reset VBA Password' available for download.");
            this.hyperlinkDownload.Inlines.Clear();
            this.hyperlinkDownload.Inlines.Add(CommonGlobalization.Instance.Translate("<!--NewerVersion-->Click here to start downloading"));
            this.hyperLinkHomePage.Inlines.Clear();
            this.hyperLinkHomePage.Inlines.Add(CommonGlobalization.Instance.Translate("<!--NewerVersion-->Go to product home page"));
            this.buttonClose.Content = CommonGlobalization.Instance.Translate("<!--NewerVersion-->Close this dialog");
            }

        /// <summary>
        /// Must be set before the user clicks either link, since the links' NavigateUri values come
        /// only from here; new Uri throws on a relative or malformed string.
        /// </summary>
        public ProgramVersionUpdate Pvs
        {
            get { return m_pvs; }
            set
            {
                m_pvs = value;
                this.textBlockNewerVersion.Text = CommonGlobalization.Instance.Translate("<!--NewerVersion-->There is new version of 'Binary Viewer' available for download.");
                // With LatestVersion 2.1 and CurrentVersion 2.0 this reads "Latest Version: 2.1
                // (<release date in the current culture's short form>); Your Version: 2.0".
                this.textBlockVersions.Text = String.Format(CommonGlobalization.Instance.Translate("<!--NewerVersion-->Latest Version: {0} ({1}); Your Version: {2}"), Pvs.LatestVersion, Pvs.ReleaseDate.ToShortDateString(),Pvs.CurrentVersion);
                hyperlinkDownload.NavigateUri = new Uri(Pvs.DownloadURL);
                hyperLinkHomePage.NavigateUri = new Uri(Pvs.ProductHomePage);
                }
        }
        private void hyperlinkDownload_Click(object sender, RoutedEventArgs e)
        {
            // Uses the last segment of the download URL as the local name, e.g. ".../dl/setup.exe"
            // gives "setup.exe".
            string fileName = System.IO.Path.GetFileName(hyperlinkDownload.NavigateUri.AbsoluteUri);
            try
            {
                // Progress<int> is created on the UI thread, so ShowProgress is posted back to
                // that thread and may touch the progress bar.
                IProgress<int> progress = new Progress<int>(ShowProgress);
                progressBar.Visibility = Visibility.Visible;
                this.textBlockDownloading.Visibility = Visibility.Visible;
                buttonClose.Content = "Cancel Downloading";
                // Returns at once; the result arrives later through OnFileLoaded, so the catch
                // only covers errors thrown while starting.
                DownloadFileAsync(hyperlinkDownload.NavigateUri, fileName, OnFileLoaded, progress);
            }
            catch (Exception)
            {
                MessageBox.Show("Please visit http://www.vendor.example and download ", "Cannot start downloading.", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Cancellation is asynchronous; the download then ends through OnFileLoaded with
        /// e.Cancelled set.
        /// </summary>
        private void CancelFileDownload()
        {
            if (m_WebClient != null && m_WebClient.IsBusy)
                m_WebClient.CancelAsync();
        }

        /// <summary>
        /// Receives the full local path. On success it starts the downloaded file and kills the
        /// current process, so nothing after that branch runs.
        /// </summary>
        private void OnFileLoaded(string file, AsyncCompletedEventArgs e)
        {
            this.progressBar.Visibility = Visibility.Hidden;
            if (!e.Cancelled && e.Error == null)
            {
                Process.Start(file);
                Process.GetCurrentProcess().Kill();
            }
            else if (e.Cancelled)
            {
                textBlockDownloading.Visibility = Visibility.Visible;
                textBlockDownloading.Text = "Download canceled.";
                buttonClose.Content = CommonGlobalization.Instance.Translate("<!--NewerVersion-->Close this dialog");
            }
            else
            {
                textBlockDownloading.Visibility = Visibility.Visible;
                textBlockDownloading.Text = "Error downloading file.";
                MessageBox.Show("Cannot download file at this time");
            }
            // Re-enables the button that buttonClose_Click disabled while a cancel was pending.
            buttonClose.IsEnabled = true;
            }
        private void hyperLinkHomePage_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(hyperLinkHomePage.NavigateUri.AbsoluteUri);
        }

        void ShowProgress(int progressPercentage)
        {
            this.progressBar.Value = progressPercentage;
        }

        /// <summary>
        /// Builds and creates if needed the folder ApplicationData\&lt;entry assembly name&gt;\Tmp,
        /// e.g. ...\AppData\Roaming\HexViewer\Tmp.
        /// </summary>
        private string GetAppTempFolder()
        {
            String appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string appName = System.Windows.Application.ResourceAssembly.GetName().Name;
            appData = System.IO.Path.Combine(System.IO.Path.Combine(appData,appName),"Tmp");
            if (!System.IO.Directory.Exists(appData))
                System.IO.Directory.CreateDirectory(appData);
            return appData;
            }
        
        private void DownloadFileAsync(Uri sourceUri, string dstFile, Action<string, AsyncCompletedEventArgs> onComplete, IProgress<int> onProgress)
        {
            // Stores the client in m_WebClient so the Close button and window closing can check
            // IsBusy.
            using (var wc = m_WebClient = new WebClient())
            {
                // dataPath is captured by the completion lambda so the callback gets the full
                // path, not only the file name.
                var dataPath = System.IO.Path.Combine(GetAppTempFolder(), dstFile);

                if (onComplete != null)
                    wc.DownloadFileCompleted += new AsyncCompletedEventHandler((src, e) => onComplete(dataPath, e));

                if (onProgress != null)
                    wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler((src, e) => onProgress.Report(e.ProgressPercentage));

                wc.DownloadFileAsync(sourceUri, dataPath);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While a download is busy the window stays open and only a cancel is requested; the
            // user closes again once it has ended.
            e.Cancel = m_WebClient != null && m_WebClient.IsBusy;
            if (e.Cancel)
                CancelFileDownload();
            }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // A click during a download only cancels it and disables the button until OnFileLoaded
            // re-enables it; a later click closes the window.
            if (m_WebClient != null && m_WebClient.IsBusy)
            {
                buttonClose.Content=CommonGlobalization.Instance.Translate("<!--NewerVersion-->Canceling download...");
                buttonClose.IsEnabled = false;
                CancelFileDownload();
                return;
                }
            this.Close();
        }
        }
    }
