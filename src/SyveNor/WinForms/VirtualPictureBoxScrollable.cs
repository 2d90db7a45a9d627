/*
 * Wraps a virtual picture view with a horizontal and a vertical scroll bar and keeps the three in
 * step. Events from the inner view are raised again with this control as sender, so handlers see
 * the outer control. Moving a scroll bar sets the view's ViewPoint, and the view's Scrolling and
 * Scrolled events push its new location back into the bars. Resizing, zooming or changing the
 * virtual size reruns SetupScrollBars, which rebuilds the bar ranges from the virtual size and the
 * visible area divided by the zoom factor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SyveNor.WinForms
{
    public partial class VirtualPictureBoxScrollable : UserControl
    {
        public event EventHandler<ImageTileRequestArgs> ImageTileRequested;
        public event EventHandler<LocationChangingEventArgs> CurrentLocationChanging;
        public event EventHandler<EventArgs> CurrentLocationChanged;
        public event EventHandler<LocationChangingEventArgs> HotLocationChanging;
        public event EventHandler<LocationChangingEventArgs> VerifyAddress;
        public event EventHandler<EventArgs> HotLocationChanged;
        /// <summary>
        /// Handlers are attached after InitializeComponent because the inner controls exist only
        /// from then on. The virtual size is written straight to the view, so the location is not
        /// reset there; setting ZoomFactor through its property then runs SetupScrollBars once.
        /// </summary>
        public VirtualPictureBoxScrollable()
        {
            InitializeComponent();
            // Both events go to one handler, so the bars follow the view while it scrolls and
            // after it stops.
            virtualPictureBox.Scrolling += virtualPictureBox_Scrolled;
            virtualPictureBox.Scrolled += virtualPictureBox_Scrolled;            
            virtualPictureBox.ImageTileRequested += OnImageTileRequested;
            virtualPictureBox.CurrentLocationChanging += OnCurrentLocationChanging;
            virtualPictureBox.CurrentLocationChanged += OnCurrentLocationChanged;
            virtualPictureBox.HotLocationChanging += OnHotLocationChanging;
            virtualPictureBox.HotLocationChanged += OnHotLocationChanged;
            virtualPictureBox.VerifyAddress += OnVerifyAddress;

            // The bottom panel takes the system scroll bar height, which also sets the height of
            // the corner panel beside the horizontal bar.
            panelBottom.Height = SystemInformation.HorizontalScrollBarHeight;
            virtualPictureBox.VirtualSize = new SizeL(2040, 510);
            virtualPictureBox.TileSize = new Size(60, 20);
            ZoomFactor = 1;

        }

        protected virtual void OnVerifyAddress(object sender, LocationChangingEventArgs e)
        {
            VerifyAddress?.Invoke(this, e);
        }

        protected virtual void OnCurrentLocationChanged(object sender, EventArgs e)
        {
            CurrentLocationChanged?.Invoke(this, e);
        }

        protected virtual void OnCurrentLocationChanging(object sender, LocationChangingEventArgs e)
        {
            CurrentLocationChanging?.Invoke(this, e);
        }

        protected virtual void OnHotLocationChanged(object sender, EventArgs e)
        {
            HotLocationChanged?.Invoke(this, e);
        }
        protected virtual void OnHotLocationChanging(object sender, LocationChangingEventArgs e)
        {
            HotLocationChanging?.Invoke(this, e);
        }

        public Image Image
        {
            get { return virtualPictureBox.Image; }
        }

        public Size TileSize
        {
            get { return virtualPictureBox.TileSize; }
            set
            {
                virtualPictureBox.TileSize = value;
            }
        }

        protected virtual void OnImageTileRequested(object sender, ImageTileRequestArgs e)
        {
            ImageTileRequested?.Invoke(this, e);
        }

        private void virtualPictureBox_Scrolled(object sender, LocationChangingEventArgs e)
        {
            // The location is clamped into the scroll range because the view may report positions
            // beyond it; the standard horizontal bar ends at Maximum - LargeChange + 1.
            vScrollBar.Value = (int)Math.Min(Math.Max(0, e.NewLocation.Y), vScrollBar.Maximum);
            hScrollBar.Value = (int)Math.Min(Math.Max(0, e.NewLocation.X), hScrollBar.Maximum - hScrollBar.LargeChange + 1);
        }


        public void ShutDown()
        {
            virtualPictureBox.ShutDown();
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PointL GlobalCurrentLocation
        {
            get { return virtualPictureBox.GlobalCurrentLocation; }
            set
            {
                virtualPictureBox.GlobalCurrentLocation = value;
            }
        }
        public void ResetHotLocation()
        {
            virtualPictureBox.ResetHotLocation();
        }
        public PointL GlobalHotLocation
        {
            get { return virtualPictureBox.GlobalHotLocation; }
        }
        public PointL ViewPoint
        {
            get { return virtualPictureBox.ViewPoint; }

        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SizeL VirtualSize
        {
            get { return virtualPictureBox.VirtualSize; }
            set
            {
                // A new virtual size moves the current location back to the origin before the bar
                // ranges are rebuilt for the new size.
                virtualPictureBox.VirtualSize = value;
                virtualPictureBox.GlobalCurrentLocation = PointL.Empty;
                SetupScrollBars();
            }
        }

        public int ZoomFactor
        {
            get { return virtualPictureBox.ZoomFactor; }
            set
            {
                virtualPictureBox.ZoomFactor = value;
                SetupScrollBars();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The view point is adjusted before the ranges are recomputed, so the bars are built
            // from the adjusted view.
            virtualPictureBox.AdjustViewPointIfNecessary(true);
            SetupScrollBars();
        }

        public void Clear()
        {
            virtualPictureBox.Clear();
        }

        private void SetupScrollBars()
        {
            hScrollBar.Minimum = 0;
            vScrollBar.Minimum = 0;
            // Visible width is divided by the zoom in whole numbers: width 2040, client width 133,
            // zoom 2 gives 133 / 2 = 66 and maxScroll 1974. A ZoomFactor of 0 throws
            // DivideByZeroException here.
            var maxScroll = (int)Math.Max(0, VirtualSize.Width - virtualPictureBox.ClientSize.Width / ZoomFactor);
            // Rounds LargeChange up to a multiple of the zoom: LargeChange 10 with zoom 3 gives
            // (10 + 2) / 3 * 3 = 12.
            hScrollBar.LargeChange = (hScrollBar.LargeChange + ZoomFactor - 1) / ZoomFactor * ZoomFactor;
            // Adding LargeChange - 1 makes the highest value a user can reach on a standard scroll
            // bar equal maxScroll.
            hScrollBar.Maximum = maxScroll < 0 ? int.MaxValue : (int)maxScroll + hScrollBar.LargeChange - 1;
            // The whole bottom strip, corner included, is hidden when there is nothing to scroll
            // sideways.
            panelBottom.Visible = maxScroll > 0;
            maxScroll = (int)Math.Max(0, VirtualSize.Height - virtualPictureBox.ClientSize.Height / ZoomFactor);
            // The enhanced vertical bar takes maxScroll as its Maximum with no LargeChange added,
            // unlike the horizontal bar.
            vScrollBar.Maximum = maxScroll < 0 ? int.MaxValue : (int)maxScroll;
            vScrollBar.Visible = vScrollBar.Maximum > 0;
            vScrollBar.SmallChange = ZoomFactor;
            hScrollBar.SmallChange = ZoomFactor;
            // Uses decimal ceiling, so LargeChange 10 with zoom 4 becomes ceil(2.5) * 4 = 12.
            vScrollBar.LargeChange = Math.Ceiling(vScrollBar.LargeChange / (decimal)ZoomFactor) * ZoomFactor;

        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Only X comes from the bar; the view's current Y is kept.
            virtualPictureBox.ViewPoint = new PointL(hScrollBar.Value, virtualPictureBox.ViewPoint.Y);
        }


        private void VirtualPictureBoxScrollable_Load(object sender, EventArgs e)
        {
            // Runs the resize logic once on load, so the view point and bars fit the control's
            // first real size.
            OnResize(EventArgs.Empty);
        }

        private void vScrollBar_Scroll(object sender, EnhancedScrollEventArgs e)
        {
            // The enhanced bar's decimal Value is cast to long for the view's Y, and the current X
            // is kept.
            virtualPictureBox.ViewPoint = new PointL(virtualPictureBox.ViewPoint.X, (long)vScrollBar.Value);
        }
    }
}
