/*
 * A picture box that hides a control behind a snapshot of it and later reveals the control again.
 * CoverThis draws the control into a bitmap, optionally paints the overlay message onto it, then
 * places itself over the control with the same bounds. UncoverThis either simply hides, or takes a
 * fresh snapshot of the remembered control and repaints in a loop so that the new image grows from
 * the left while the cover shrinks to the right. CoverThis must run first, since m_CoveredControl
 * and m_CoverImage come from it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrightIdeasSoftware;

namespace SyveNor
{
    /// <summary>
    /// Chosen by the caller of UncoverThis: Instant hides at once, MoveToRight plays the slide.
    /// </summary>
    public enum UncoverStyle
    {
        Instant,
        MoveToRight,
    }


    public class CoverGlass : PictureBox
    {
        //Parameters For Transitions
        private int m_TransitionDurationInMs = 70;

        //Cache of images while in transition
        private Image m_CoverImage;
        /// <summary>
        /// Fresh snapshot of the covered control, drawn left of m_SlidePosition while a slide runs.
        /// </summary>
        private Image m_ImageToUncover;
        private bool m_TransitionInProgress;
        /// <summary>
        /// Pixel x where the uncovered image ends and the cover begins; read by OnPaint only while
        /// m_TransitionInProgress is true.
        /// </summary>
        private int m_SlidePosition;
        /// <summary>
        /// Remembered by CoverThis for MoveToRight; while null, MoveToRight does nothing.
        /// </summary>
        private System.Windows.Forms.Control m_CoveredControl;
        private TextOverlay m_textOverlay;

        private System.ComponentModel.IContainer components;

        public CoverGlass()
        {
            InitializeComponent();

            // Stays hidden until CoverThis shows it.
            Visible = false;
        }

        /// <summary>
        /// Time in ms for the slide to cross the full width; larger values slow it.
        /// </summary>
        public int TransitionDurationInMs
        {
            get { return m_TransitionDurationInMs; }
            set { m_TransitionDurationInMs = value; }
        }

        public string OverlayMessage
        {
            get
            {
                return (m_textOverlay == null ? null : m_textOverlay.Text);
            }
            set
            {
                // Null or empty removes the overlay, so the next CoverThis draws the plain
                // snapshot.
                if (string.IsNullOrEmpty(value))
                {
                    m_textOverlay = null;
                    return;
                }

                // Each set builds a new overlay with fixed styling; only the text varies.
                m_textOverlay = new TextOverlay();
                m_textOverlay.Text = value;
                m_textOverlay.Alignment = ContentAlignment.MiddleCenter;
                m_textOverlay.TextColor = SystemColors.ControlDarkDark;
                m_textOverlay.BackColor = Color.BlanchedAlmond;
                m_textOverlay.BorderColor = SystemColors.ControlDark;
                m_textOverlay.Font = new Font(@"Microsoft Sans Serif", 16.0f, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
                m_textOverlay.Transparency = 128;
                m_textOverlay.BorderWidth = 2.0f;
            }
        }

        /// <summary>
        /// Exceptions while drawing are swallowed so the base paint still runs.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                if (m_TransitionInProgress)
                {
                    if (m_CoverImage != null)
                    {
                        //Paint the Image to uncover to the LEFT
                        Rectangle rs = new Rectangle(0, 0,
                                                     m_SlidePosition,
                                                     this.Height
                                                     );
                        // DrawImage scales each image into its rectangle: with Width 400 and slide
                        // 100, the uncovered image fills 0–100 and the cover is squeezed into
                        // 100–400.
                        pe.Graphics.DrawImage(m_ImageToUncover, rs);

                        //Paint the cover Image to the RIGHT
                        Rectangle r = new Rectangle(m_SlidePosition,
                                                    0, 
                                                    Width - m_SlidePosition,
                                                    Height
                                                    );
                        pe.Graphics.DrawImage(m_CoverImage, r);
                    }
                }
                else
                {
                    // Outside a transition the cover is drawn at its own size from the origin.
                    if (m_CoverImage != null)
                        pe.Graphics.DrawImage(m_CoverImage, new Point(0, 0));
                }
            }
            catch (System.Exception)
            {
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// The snapshot is taken before Show, so it holds the control rather than the cover.
        /// Location is parent-relative, so the cover lines up only when it shares the control's
        /// parent.
        /// </summary>
        public void CoverThis(Control c)
        {
            try
            {
                m_CoveredControl = c;

                //Snapping an image of the presenter
                Bitmap bmp = new Bitmap(c.Width, c.Height);

                c.DrawToBitmap(bmp, c.ClientRectangle);

                // Add the overlay to the presenter's image
                if (m_textOverlay != null)
                {
                    // The overlay is drawn into the bitmap itself, making it part of the cover
                    // image.
                    Graphics g = Graphics.FromImage(bmp);

                    m_textOverlay?.Draw(null, g, new Rectangle(0, 0, bmp.Width, bmp.Height));

                    g.Dispose();
                }

                //Set up the cover
                if (m_CoverImage != null)
                    m_CoverImage.Dispose();

                m_CoverImage = bmp;
            }
            catch
            { }

            //Position the cover
            SetBounds(c.Location.X, c.Location.Y,
                      c.Width, c.Height);

            // Raised above siblings so the covered control is hidden behind it.
            BringToFront();
            Show();
        }

        private delegate void UncoverThisDelegate(UncoverStyle style);

        /// <summary>
        /// Safe to call from a worker thread: it re-posts itself to the UI thread with BeginInvoke
        /// and returns at once, dropping the call if no handle exists yet.
        /// </summary>
        public void UncoverThis(UncoverStyle style)
        {
            if (Disposing || IsDisposed)
                return;

            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    UncoverThisDelegate d = new UncoverThisDelegate(UncoverThis);
                    BeginInvoke(d, new object[] { style });
                }
                return;
            }

            switch (style)
            {
                case UncoverStyle.Instant:
                    // Without a cover image the control stays as it is.
                    if (m_CoverImage != null)
                        Visible = false;
                    break;

                case UncoverStyle.MoveToRight:
                    try
                    {
                        if (m_CoveredControl != null)
                        {
                            Bitmap bmp = new Bitmap(
                                       m_CoveredControl.Width,
                                       m_CoveredControl.Height);

                            // DrawToBitmap renders the control itself, so the cover lying on top
                            // does not appear in this image.
                            m_CoveredControl.DrawToBitmap(bmp, m_CoveredControl.ClientRectangle);

                            m_ImageToUncover = bmp;

                            //Start the transition
                            m_TransitionInProgress = true;
                            m_SlidePosition = 1;

                            //Remember the start time
                            System.DateTime StartTime = System.DateTime.Now;

                            // The loop runs on the UI thread; Invalidate plus Update repaints each
                            // frame and DoEvents keeps other messages flowing. It stops one
                            // scroll-bar width short of the right edge.
                            while (m_SlidePosition < (this.Width - SystemInformation.VerticalScrollBarWidth))
                            {
                                this.Invalidate();
                                this.Update();
                                Application.DoEvents();

                                double elapsedMs = System.DateTime.Now.Subtract(StartTime).TotalMilliseconds;
                                // Position follows elapsed time, not frame count: Width 400,
                                // duration 70 ms, 35 ms elapsed gives 400 * 35 / 70 = 200.
                                m_SlidePosition = (int)(Width * elapsedMs / m_TransitionDurationInMs);
                            }

                            // One last paint at the final position before the flag is cleared and
                            // the box hidden.
                            this.Invalidate();
                            this.Update();

                            m_TransitionInProgress = false;
                            Hide();

                            bmp.Dispose();

                            m_ImageToUncover.Dispose();
                        }
                    }
                    catch (System.Exception)
                    {   
                    }                    
                    break;
            }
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
        /// Only creates the empty components container released in Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }        
    }
}
