/*
 * Drives a borderless, always-on-top splash form through static members that share the single
 * Instance field. ShowSplash creates and shows the form, then raises Opacity over a given number
 * of milliseconds in a blocking loop. While the form is up, ProgressMessage rewrites the progress
 * label. Fadeout(ms) lowers Opacity the same way, then the parameterless Fadeout posts a Close and
 * clears Instance. The constructor clips the form to an octagon with 30-pixel cut corners, and the
 * Paint handler draws a border along the same outline.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common_Globalization;

namespace SyveNor
{
    public partial class NewSplash : Form
    {
        #region direct

        /// <summary>
        /// Snapshots ctl into m_bp, centers pictureBox1 on its parent at the bitmap's size, then
        /// shrinks it toward the form's center over about 250 ms. The loop has 100 steps, and step
        /// i is drawn only while (i+1)/100 is ahead of elapsed/250 ms, so steps that are behind
        /// schedule are skipped. For example, at 100 ms steps below i=40 are passed over. For a
        /// 200-pixel-wide bitmap the width shrinks by 2 pixels per step, so at i=50 it is 100.
        /// </summary>
        public void CollapseToCenter(Control ctl, PictureBox pictureBox1)
        {
            ctl.Visible = true;
            // ctl is made visible only for the capture and is hidden again so that the animated
            // picture stands in for it.
            m_bp = Utils.CaptureControl(ctl);
            ctl.Visible = false;

            pictureBox1.Left = (pictureBox1.Parent.ClientSize.Width - m_bp.Width)/2;
            pictureBox1.Top = (pictureBox1.Parent.ClientSize.Height - m_bp.Height)/2;
            
            pictureBox1.Width = m_bp.Width;
            pictureBox1.Height = m_bp.Height;

            transparentLabelProgress.Text = "";
            pictureBox1.Image = m_bp;
            pictureBox1.Visible = true;

            pictureBox1.BringToFront();

            var left = pictureBox1.Left;
            var top = pictureBox1.Top;
            var right = ClientSize.Width/2;
            var bottom = ClientSize.Height/2;

            var howMany = 100;
            var vPixelsPerStep = (bottom - top)/(double) howMany;
            var hPixelsPerStep = (right - left)/(double) howMany;
            var wPixelsPerStep = (pictureBox1.Width)/(double) howMany;
            var hhPixelsPerStep = (pictureBox1.Height)/(double) howMany;

            var start = DateTime.Now;
            for (var i = 0; i < howMany; i++)
            {
                var elapsedSecond = DateTime.Now.Subtract(start).TotalMilliseconds/250;
                
                if ((i + 1)/(double) howMany > elapsedSecond)
                {
                    var wd = m_bp.Width - (int) (wPixelsPerStep*i);
                    var ht = m_bp.Height - (int) (hhPixelsPerStep*i);
                    var hd = left + (int) (hPixelsPerStep*i);
                    var vd = top + (int) (vPixelsPerStep*i);
                
                    pictureBox1.SetBounds(hd, vd, wd, ht);
                    Refresh();
                }
            }

            pictureBox1.Visible = false;
        }

        public static void ShowSplash()
        {
            ShowSplash(0);
        }

        [SuppressMessage("ReSharper", "RedundantCast")]
        public static String ProgressMessage
        {
            set
            {
                // Setting the property while no splash is shown does nothing.
                if (Instance != null)
                {
                    // DisplayRectangle is relative to the label, so adding Left and Top gives the
                    // label's area in form coordinates. Invalidating that area repaints the
                    // background behind the transparent label before the new text is drawn.
                    var rect = Instance.transparentLabelProgress.DisplayRectangle;
                    rect.X += Instance.transparentLabelProgress.Left;
                    rect.Y += Instance.transparentLabelProgress.Top;
                    Instance.Refresh();
                    Instance.Invalidate(rect);
                    Thread.Sleep(1);
                    Instance.transparentLabelProgress.Text = value;
                    Instance.transparentLabelProgress.Refresh();

                    Instance.labelCopyright.Refresh();
                    Instance.labelProductName.Refresh();
                    Instance.labelRegistrationInfo.Refresh();
                    Instance.labelVersion.Refresh();
                    Instance.labelProductName.Refresh();
                }
            }
        }

        /// <summary>
        /// Does nothing if a splash already exists. fadeinTime is in milliseconds, and a value of
        /// zero or less shows the form fully opaque at once.
        /// </summary>
        public static void ShowSplash(Int32 fadeinTime)
        {
            if (Instance == null)
            {
                Instance = new NewSplash {Opacity = 0};
                Instance.Show();
                Application.DoEvents();

                var start = DateTime.Now;

                if (fadeinTime > 0)
                {
                    var howMuchLeft = fadeinTime;
                    double lastOpacity = 0;
                    while (howMuchLeft > 0)
                    {
                        // With fadeinTime 500, after 200 ms howMuchLeft is 300 and opacity is 0.4.
                        // Only increases are applied, and the loop ends once the time has run out.
                        howMuchLeft = fadeinTime - (Int32) DateTime.Now.Subtract(start).TotalMilliseconds;

                        var opacity = (double) (fadeinTime - howMuchLeft)/fadeinTime;

                        if (opacity > lastOpacity)
                        {
                            Instance.Opacity = opacity;
                            lastOpacity = opacity;
                        }

                        Thread.Sleep(1);
                    }
                }
                // Set unconditionally, so the form always ends fully opaque even if the last loop
                // pass landed below 1.
                Instance.Opacity = 1;
            }
        }

        /// <summary>
        /// Blocks the calling thread for FadeoutTime milliseconds. With 700, after 350 ms opacity
        /// is 0.5.
        /// </summary>
        public static void Fadeout(Int32 FadeoutTime)
        {
            Instance.Show();
            Instance.Focus();
            var start = DateTime.Now;

            if (FadeoutTime > 0)
            {
                var howMuchLeft = FadeoutTime;
                double lastOpacity = 1;
                Instance.Refresh();
               
                while (howMuchLeft > 0)
                {
                    howMuchLeft = FadeoutTime - (Int32) DateTime.Now.Subtract(start).TotalMilliseconds;

                    var opacity = (double) (howMuchLeft)/FadeoutTime;

                    var counter = 0;
                    // Opacity is only changed once it has dropped by more than 0.01 since the last
                    // update, which limits how often the window is redrawn.
                    if (opacity < lastOpacity - 0.01 && opacity > 0)
                    {
                        Instance.Opacity = opacity;
                        if (counter == 0)
                            Instance.Refresh();
                        lastOpacity = opacity;
                        counter++;
                    }

                    Thread.Sleep(1);
                }
            }

            Instance.Opacity = 0;
            // Once fully transparent, the form is closed through the parameterless overload.
            Fadeout();
        }

        public static void Fadeout()
        {
            try
            {
                ProgressMessage = CommonGlobalization.Instance.Translate(("Application is ready..."));
                // BeginInvoke queues Close on the form's thread, and the DoEvents calls around it
                // pump messages so that the close is processed during this call.
                if (Instance != null && !Instance.IsDisposed)
                {
                    Application.DoEvents();
                    Instance.BeginInvoke(new MethodInvoker(Instance.Close));
                    Application.DoEvents();
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even when an exception is swallowed, so a later ShowSplash always builds a
                // new form.
                Instance = null;
            }
        }

        #endregion direct

        #region threads

        internal static Thread splashThread;

        #endregion threads

        /// <summary>
        /// The one splash form in use, or null when none is shown. ShowSplash sets it and Fadeout()
        /// clears it.
        /// </summary>
        internal static NewSplash Instance;

        public NewSplash()
        {
            InitializeComponent();

            var rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);

            var path = new GraphicsPath();
            var howMuchAside = 30;
            // With a 411x205 client area, the lines run (0,30)-(30,0), (381,0)-(411,30),
            // (411,175)-(381,205) and (30,205)-(0,175). The path joins them, and the region fills
            // the resulting octagon.
            path.AddLine(0, howMuchAside, howMuchAside, 0);
            path.AddLine(rect.Width - howMuchAside, 0, rect.Width, howMuchAside);
            path.AddLine(rect.Width, rect.Height - howMuchAside, rect.Width - howMuchAside, rect.Height);
            path.AddLine(howMuchAside, rect.Height, 0, rect.Height - howMuchAside);
            Region = new Region(path);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.None;
            TopMost = true;
            ShowInTaskbar = false;
            if (components == null)
                components = new Container();

            labelProductName.Text = Application.ProductName;
            labelVersion.Text = 
                labelVersion.Text = CommonGlobalization.Instance.Translate("Version:") + " " +
                                    Assembly.GetExecutingAssembly().GetName().Version;
            labelCopyright.Text = "Copyright (c) 2005-2017 SyveNor L.L.C.";
            labelRegistrationInfo.Text = CommonGlobalization.Instance.Translate("Enjoy it. It's Free!");
        }

        private Bitmap m_bp;

        /// <summary>
        /// Wired to the form's Click event, so a single click fades the splash out over 700 ms and
        /// then closes it.
        /// </summary>
        private void panelGraphics_DoubleClick(object sender, EventArgs e)
        {
            Fadeout(700);
        }

        private void panelGraphics_Paint(object sender, PaintEventArgs e)
        {
            // Takes its size from the shared Instance. The outline uses the same 30-pixel corner
            // offset as the clipping region built in the constructor.
            var rect = new Rectangle(0, 0, Instance.ClientSize.Width, Instance.ClientSize.Height);
            var howMuchAside = 30;

            // The pens are drawn widest first, giving a 6-4-2 pixel layered edge. Each pen is
            // disposed right after its pass.
            Pen[] pen = {new Pen(Brushes.Gray, 6), new Pen(Brushes.DarkGray, 4), new Pen(Brushes.SlateGray, 2)};

            for (var i = 0; i < 3; i++)
            {
                e.Graphics.DrawLine(pen[i], 0, howMuchAside, howMuchAside, 0);
                e.Graphics.DrawLine(pen[i], rect.Width - howMuchAside, 0, rect.Width, howMuchAside);
                e.Graphics.DrawLine(pen[i], rect.Width, rect.Height - howMuchAside, rect.Width - howMuchAside,
                    rect.Height);
                e.Graphics.DrawLine(pen[i], howMuchAside, rect.Height, 0, rect.Height - howMuchAside);

                e.Graphics.DrawRectangle(pen[i], rect);
                pen[i].Dispose();
            }
        }

        private void NewSplash_Load(object sender, EventArgs e)
        {
            Utils.SetIcon(this);
        }

        #region Dispose

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Controls

        private TransparentLabelV2 labelVersion;
        private TransparentLabelV2 labelRegistrationInfo;
        private TransparentLabelV2 labelCopyright;
        private TransparentLabelV2 labelProductName;
        private TransparentLabelV2 transparentLabelProgress;

        #endregion Controls
    }
}
