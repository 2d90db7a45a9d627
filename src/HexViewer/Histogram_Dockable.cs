/*
 * Computes statistics over a stream on a background thread and shows them in a docked chart panel.
 * Assigning FileStream stores the stream and starts a worker thread. The worker builds a FileStats
 * that pulls bytes through GetData and reports progress through Progress; each progress value is
 * posted to the UI thread. When the work ends, the worker hands GlobalStats to the chart, but only
 * if it is still the thread held in m_Worker. Both threads share m_vgs, m_Worker and m_Progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common_Globalization;
using WeifenLuo.WinFormsUI.Docking;
using System.Threading;

namespace HexViewer
{
    public class Histogram_Dockable : DockContent
    {
        /// <summary>
        /// Stream read by GetData on the worker thread. Assigning null to FileStream leaves it set,
        /// so Shown can restart the computation from it later.
        /// </summary>
        private SyveNor.VeryGenericStream m_vgs = null;
        private delegate void UpdateChartInGUIDelegate(SyveNor.FileStats fs);
        private delegate void UpdatePorgressInGuiIDelegate();
        /// <summary>
        /// Written by the worker and read later on the UI thread, so a queued update shows whatever
        /// value is newest when it runs.
        /// </summary>
        private double m_Progress = 0.0;
        /// <summary>
        /// Marks the current worker; each worker compares itself to this field to decide whether
        /// its progress and results still count.
        /// </summary>
        private Thread m_Worker = null;
        private System.ComponentModel.IContainer components = null;
        private SyveNor.ChartsExt chartsExt1;

        public Histogram_Dockable()
        {
            InitializeComponent();
        }
        /// <summary>
        /// After this, a running worker no longer matches m_Worker, so its Progress returns 1 and
        /// its result is not shown.
        /// </summary>
        public void Cleanup()
        {
            this.chartsExt1.Data = null;
            m_Worker = null;
            m_vgs = null;
        }

        /// <summary>
        /// Write-only. Null only clears the chart; it keeps m_vgs and does not touch a worker that
        /// is still running.
        /// </summary>
        public SyveNor.VeryGenericStream FileStream
        {
            set
            {
                if ( value != null )
                {
                    chartsExt1.WaitIndicators = false;

                    m_vgs = value;

                    // Reading the whole stream runs off the UI thread so the panel stays
                    // responsive; each non-null assignment starts a worker and stops the previous one.
                    m_Worker = new Thread(new ThreadStart(StatsInThread));
                    m_Worker.Start();
                }
                else
                {
                    this.chartsExt1.Data = null;
                }
            }
        }

        private void StatsInThread()
        {
            try
            {
                // The statistics are gathered while fs is constructed; the using block disposes fs
                // only after the chart has taken its data.
                using (SyveNor.FileStats fs = new SyveNor.FileStats(GetData, m_vgs, Progress, 1))
                {
                    // A superseded worker finishes quietly and its result is thrown away.
                    if (fs != null && Thread.CurrentThread == m_Worker)
                        UpdateChartInGUI(fs);
                }
            }
            catch (Exception)
            {
                //  Doesn't affect other functionality of the Window, so catching the exception
                //  is acceptable enough.
            }
        }
        /// <summary>
        /// Called by FileStats on the worker thread; returns 0 to the current worker and 1 to any
        /// other.
        /// </summary>
        private int Progress(double progress)
        {
            m_Progress = progress;
            UpdatePorgressInGui();
            // A worker that is no longer the current one stops reading.
            return Thread.CurrentThread == m_Worker ? 0 : 1;
        }
        private void UpdatePorgressInGui()
        {
            if (this.Disposing || this.IsDisposed)
                return;
            
            if (InvokeRequired)
            {
                // BeginInvoke needs window handles. Without them this update is dropped, which
                // loses nothing because a later call carries the newest m_Progress. On the UI
                // thread the same method runs the else branch.
                if (IsHandleCreated && FindForm().IsHandleCreated)
                {
                    Delegate d = new UpdatePorgressInGuiIDelegate(UpdatePorgressInGui);
                    BeginInvoke(d);
                }
            }
            else
            {
                this.chartsExt1.ShowProgress(m_Progress);
            }
        }
        private void UpdateChartInGUI(SyveNor.FileStats fs)
        {
            if (this.chartsExt1.IsDisposed || this.chartsExt1.Disposing)
                return;

            if (this.chartsExt1.InvokeRequired)
            {
                // If the handles do not exist yet, the chart stays unchanged and fs is disposed
                // unused.
                if (this.chartsExt1.IsHandleCreated && FindForm().IsHandleCreated)
                {
                    Delegate d = new UpdateChartInGUIDelegate(UpdateChartInGUI);
                    // Synchronous, so the chart reads GlobalStats before the worker disposes fs.
                    Invoke(d, new object[] {fs} );
                }
            }
            else
            {
                this.chartsExt1.Data = fs.GlobalStats;
            }
        }
        public void SetWaitIndicators(bool value)
        {
            chartsExt1.WaitIndicators = value;
        }
        /// <summary>
        /// Returns only the bytes actually read. For example, if 4096 are requested and Read
        /// returns 1000, those 1000 are copied into an exact-length array. A return of 0 gives an
        /// empty array.
        /// </summary>
        private byte[] GetData(long Address, int RequiredSize)
        {
            byte[] ba = new byte[RequiredSize];
            int ret = m_vgs.Read(ref ba, Address);
            if (ret != RequiredSize)
            {
                byte[] ba2 = new byte[ret];
                Array.Copy(ba, ba2, ret);
                return ba2;
            }
            return ba;
        }
        public void ApplyLanguage()
        {
            chartsExt1.ApplyLanguage();
        }
        /// <summary>
        /// Closing by the user only hides the panel, so it can be shown again with its state
        /// intact.
        /// </summary>
        private void Histogram_Dockable_FormClosing( object sender, FormClosingEventArgs e )
        {
            if ( !Controller.ForcedClosing )
            {
                Hide();
                e.Cancel = true;
            }
        }
        private void Histogram_Dockable_Shown( object sender, EventArgs e )
        {
            // An empty chart, for example after a null assignment, restarts the computation from
            // the stored stream.
            if ( this.chartsExt1.Data == null )
                FileStream = m_vgs;

            this.chartsExt1.HideHorizontalScrollbars();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The chart fills the whole panel and keeps a minimum size of 330x110; the closing and
        /// shown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Histogram_Dockable));
            this.chartsExt1 = new SyveNor.ChartsExt();
            this.SuspendLayout();
            // 
            // chartsExt1
            // 
            this.chartsExt1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartsExt1.Location = new System.Drawing.Point(0, 0);
            this.chartsExt1.MinimumSize = new System.Drawing.Size(330, 110);
            this.chartsExt1.Name = "chartsExt1";
            this.chartsExt1.Size = new System.Drawing.Size(477, 261);
            this.chartsExt1.TabIndex = 0;
            // 
            // Histogram_Dockable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 261);
            this.Controls.Add(this.chartsExt1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Histogram_Dockable";
            this.Text = "Histogram";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Histogram_Dockable_FormClosing);
            this.Shown += new System.EventHandler(this.Histogram_Dockable_Shown);
            this.ResumeLayout(false);
        }
    }
}
