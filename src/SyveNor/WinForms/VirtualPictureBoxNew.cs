/*
 * Shows a large virtual image through a scrollable, zoomable window, drawing it tile by tile from
 * a VirtualImage. Two markers are drawn over the image: a current location moved by clicks and
 * keys, and a hot location that follows the mouse. ViewPoint holds the top-left visible image
 * pixel, while both markers are kept in client pixels, so a marker's image position is ViewPoint
 * plus the marker divided by ZoomFactor. Changing ViewPoint, ZoomFactor, the client size or a
 * marker therefore has to keep the three in step, and most setters shift or rescale the markers
 * for that reason. Tile requests from the VirtualImage are passed on to users of the control, and
 * each finished tile triggers a repaint of its rectangle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Uses the parent-control designer, so at design time child controls can be dropped onto this
    /// control.
    /// </summary>
    [System.ComponentModel.Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class VirtualPictureBoxNew : UserControl
    {

        #region EVENTS

        /// <summary>
        /// Raised by the CurrentLocation setter before the new value is stored. The args carry the
        /// old location, the proposed one and its image position, and whatever NewLocation holds
        /// after the handlers run is what gets stored. Not raised while suspendEvents is set.
        /// </summary>
        public event EventHandler<LocationChangingEventArgs>
            CurrentLocationChanging;

        /// <summary>
        /// Raised after the current location has been stored, under the same suspendEvents rule as
        /// CurrentLocationChanging.
        /// </summary>
        public event EventHandler<EventArgs> CurrentLocationChanged;


        /// <summary>
        /// Works like CurrentLocationChanging for the hot location, but is raised even while
        /// suspendEvents is set, so it also fires during scrolling and zoom changes.
        /// </summary>
        public event EventHandler<LocationChangingEventArgs>
            HotLocationChanging;

        public event EventHandler<EventArgs>
            HotLocationChanged;


        /// <summary>
        /// Raised by the ViewPoint setter after a change. Whether any handler is attached also
        /// changes behaviour: with one, the setter shifts both markers itself; without one,
        /// AdjustViewPointIfNecessary and OnResize shift the current marker instead.
        /// </summary>
        public event EventHandler<LocationChangingEventArgs> Scrolled;


        /// <summary>
        /// Raised on each mouse move during a drag, with the view at drag start, the current view
        /// and the image position of the hot marker.
        /// </summary>
        public event EventHandler<LocationChangingEventArgs> Scrolling;


        /// <summary>
        /// Raised by the arrow keys with the proposed marker location, and handlers may rewrite
        /// NewLocation before it is range-checked. With no handler attached, the arrow keys are
        /// still consumed but the marker does not move.
        /// </summary>
        public event EventHandler<LocationChangingEventArgs> VerifyAddress;


        /// <summary>
        /// Carries the VirtualImage's tile requests out of the control, with the control as sender.
        /// </summary>
        public event EventHandler<ImageTileRequestArgs> ImageTileRequested;

        #endregion


        #region fields

        /// <summary>
        /// Tiled by OnPaintBackground behind the image when CheckboardBackground is set.
        /// </summary>
        private TextureBrush m_CheckboardBrush;
        /// <summary>
        /// Client-pixel position of the current marker; it is never negative once set through
        /// CurrentLocation.
        /// </summary>
        private Point m_CurrentLocation;
        /// <summary>
        /// Rebuilt by the ZoomFactor setter; both glyphs are ZoomFactor + 8 pixels square.
        /// </summary>
        private Image m_CurrentLocationGlyph;
        /// <summary>
        /// Client-pixel position of the marker that follows the mouse; unlike the current location
        /// it is not clamped at zero.
        /// </summary>
        private Point m_HotLocation;
        private Image m_HotLocationGlyph;
        /// <summary>
        /// Set by OnMouseDown and cleared by FinalizeDrag; while it is true, OnMouseMove scrolls
        /// the view instead of moving only the hot marker.
        /// </summary>
        private bool m_IsDragging;
        private VirtualImage m_VirtualImage;
        /// <summary>
        /// Image-pixel coordinates of the top-left visible pixel, held as long values.
        /// </summary>
        private PointL m_ViewPoint;
        /// <summary>
        /// Snapshots taken in OnMouseDown; each drag move is computed from these starting values
        /// rather than from the previous move, so rounding does not build up.
        /// </summary>
        private PointL m_DragStartViewPoint;
        private PointL m_DragStartMousePosition;
        private Point m_DragStartCurrentLocation;
        /// <summary>
        /// Set while scrolling moves markers as a side effect, to keep the current-location events
        /// quiet for those moves; HotLocation does not check it.
        /// </summary>
        private bool suspendEvents;
        /// <summary>
        /// Client pixels per image pixel; both ZoomFactor accessors keep it at 1 or more.
        /// </summary>
        private Int32 m_ZoomFactor = 1;

        #endregion


        #region constructors

        public VirtualPictureBoxNew()
        {
            // The VirtualImage has to exist before the ZoomFactor assignment below, whose setter
            // calls into it; the zoom passed here is the 1 from the field initializer.
            this.m_VirtualImage = new VirtualImage(
                    new SizeL(1000,10000), new Size(125,30), this.ZoomFactor);
            InitializeComponent();
            this.m_CheckboardBrush = MakeCheckBoardBrush();
            // Besides setting the zoom, this assignment draws the two marker glyphs that
            // OnMouseMove and OnPaint read; the value equals the current 1, so the cancellation
            // token is not renewed.
            this.ZoomFactor = 1;
            this.CheckboardBackground = true;
            this.MousePointerVisibility = SyveNor.WinForms.MousePointerVisibility.HotLocation |
                                          SyveNor.WinForms.MousePointerVisibility.CurrentLocation;
            // No Scrolled handler can be attached yet, so this only stores the origin.
            this.ViewPoint = new PointL(0,0);
            this.m_VirtualImage.ImageTileRequest += 
                new EventHandler<ImageTileRequestArgs>(
                    m_VirtualImage_ImageTileRequest);
            this.m_VirtualImage.ImageTileRequestCompleted += 
                new EventHandler<ImageTileRequestCompletedArgs>(
                    this.m_VirtualImage_ImageTileRequestCompleted);
        }

        private void m_VirtualImage_ImageTileRequestCompleted(object sender,ImageTileRequestCompletedArgs e)
        {
            // Repaints only the area the finished tile covers, as reported by the VirtualImage.
            this.Invalidate(e.Rectangle);
        }

        private void m_VirtualImage_ImageTileRequest(object sender,ImageTileRequestArgs e)
        {
            // Re-raised with the control as sender; with no subscriber nothing further happens.
            this.ImageTileRequested?.Invoke(this,e);
        }
        #endregion


        #region properties


        public bool CheckboardBackground { get; set; }


        public void Clear()
        {
            this.m_VirtualImage.Clear();
        }

        private Point CurrentLocation
        {
            get
            {
                return this.m_CurrentLocation;
            }
            set
            {
                // Negative coordinates are clamped to 0 per axis, e.g. (-3, 12) becomes (0, 12).
                // This runs before the equality check, so a clamp that lands on the stored value
                // raises no events.
                if (value.X < 0 || value.Y < 0)
                {
                    value = new Point(Math.Max(value.X, 0), Math.Max(value.Y, 0));

                }
                if (this.CurrentLocation != value)
                {
                    // The third argument is the image position of the proposed location: ViewPoint
                    // (100, 50), ZoomFactor 4 and value (40, 8) give (110, 52).
                    var e = new LocationChangingEventArgs(
                        this.CurrentLocation,
                        value,
                        this.ViewPoint + PointExtensions.Divide(value, this.ZoomFactor));
                    if (this.CurrentLocationChanging != null && !this.suspendEvents)
                        this.CurrentLocationChanging(this, e);
                    // The stored point comes from the args rather than from value, so a Changing
                    // handler can redirect the move, or cancel it by restoring the old location.
                    this.m_CurrentLocation = new Point((int)e.NewLocation.X, (int)e.NewLocation.Y);
                    if (this.CurrentLocationChanged != null && !this.suspendEvents)
                        this.CurrentLocationChanged(this, EventArgs.Empty);
                }
            }
        }

        public PointL GlobalCurrentLocation
        {
            get
            {
                return this.ViewPoint + PointExtensions.Divide(this.CurrentLocation, this.ZoomFactor);
            }
            set
            {
                // MakeVisible runs first so that ViewPoint is final before the image position is
                // turned into client pixels.
                this.MakeVisible(value, LocationApproximation.None);
                // Converts back to client pixels: image (110, 52) with ViewPoint (100, 50) and
                // ZoomFactor 4 gives (40, 8).
                var p = (value - this.ViewPoint) * this.ZoomFactor;
                this.CurrentLocation = new Point((int)p.X, (int)p.Y);
            }
        }


        public Image Image { 
            get
            {
                // A new bitmap is created on each read and owned by the caller; it holds the
                // rendered control at client size.
                var image = new Bitmap(
                    this.ClientSize.Width, this.ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                this.DrawToBitmap(image, this.ClientRectangle);
                return image;
            }
        }


        public void ResetHotLocation()
        {
            // Moves the hot marker to the client origin, raising the hot-location events if it was
            // elsewhere.
            this.HotLocation = Point.Empty;
        }

        public void ShutDown()
        {
            this.m_VirtualImage.ShutDown();
        }


        public PointL GlobalHotLocation
        {
            get
            {
                return this.ViewPoint + PointExtensions.Divide(this.HotLocation, this.ZoomFactor);
            }
        }

        private Point HotLocation
        {
            get
            {
                return this.m_HotLocation;
            }
            set
            {
                // No clamping here, so the hot location can go negative; OnPaint skips the glyph
                // in that case.
                if (this.HotLocation != value)
                {
                    var e = new LocationChangingEventArgs(
                        this.HotLocation,
                        value,
                        this.ViewPoint + PointExtensions.Divide(value, this.ZoomFactor));
                    this.HotLocationChanging?.Invoke(this, e);
                    // As with CurrentLocation, the stored point is whatever NewLocation holds
                    // after the Changing handlers.
                    this.m_HotLocation = new Point((int)e.NewLocation.X, (int)e.NewLocation.Y);
                    this.HotLocationChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }


        public MousePointerVisibility MousePointerVisibility { get; set; }

        public Size TileSize
        {
            get
            {
                return this.m_VirtualImage.TileSize;
            }
            set
            {
                this.m_VirtualImage.TileSize = value;
                this.Invalidate();
            }
        }

        public PointL ViewPoint
        {
            get
            {
                return this.m_ViewPoint;
            }
            set
            {
                var oldViewPoint = this.m_ViewPoint;
                this.m_ViewPoint = value;
                // Marker shifting, the end-of-image check and the Scrolled event all depend on a
                // handler being attached; without one only the field changes and no repaint is
                // requested here.
                if (this.Scrolled != null && oldViewPoint != value)
                {

                    // The marker moves below are side effects of scrolling, so the
                    // current-location events are silenced; the hot-location events still fire.
                    this.suspendEvents = true;
                    // Shifting by the view change times zoom keeps each marker over the same image
                    // pixel: view (100, 50) to (90, 50) at zoom 4 gives shift (40, 0), so a marker
                    // at (8, 8), image (102, 52), moves to (48, 8), still image (102, 52).
                    var shift = (oldViewPoint - value) * this.ZoomFactor;
                    this.CurrentLocation = new Point((int)(this.CurrentLocation.X + shift.X), (int)(this.CurrentLocation.Y + shift.Y));
                    this.HotLocation = new Point((int)(this.HotLocation.X + shift.X), (int)(this.HotLocation.Y + shift.Y));

                    // May pull the view back if it now runs past the image end, and that nested
                    // ViewPoint assignment goes through this setter again.
                    this.AdjustViewPointIfNecessary(true);
                    // Built after the adjustment, so the reported image position uses the final
                    // view, while the old and new view fields still hold the values from before
                    // it.
                    var e = new LocationChangingEventArgs(
                        oldViewPoint,
                        value,
                        this.ViewPoint + PointExtensions.Divide(this.CurrentLocation, this.ZoomFactor));

                    this.Scrolled(this, e);
                    this.Invalidate();
                    this.suspendEvents = false;

                }
            }

        }


        public SizeL VirtualSize
        {
            get
            {
                return this.m_VirtualImage.VirtualSize;
            }
            set
            {
                this.m_VirtualImage.VirtualSize = value;
                this.Invalidate();
            }
        }

        public Int32 ZoomFactor
        {
            get
            {
                // Repairs a non-positive backing value on read, so every division by ZoomFactor in
                // the control sees at least 1.
                if (this.m_ZoomFactor <= 0)
                {
                    this.m_ZoomFactor = 1;
                }
                return this.m_ZoomFactor;
            }
            set
            {
                if (value <= 0)
                {
                    value = 1;
                }
                // Only a real change renews the VirtualImage's cancellation token; the glyphs
                // below are rebuilt on every assignment.
                if (value != this.m_ZoomFactor)
                {
                    this.m_VirtualImage.RenewCancellationToken();
                }

                // The glyph is the zoomed pixel plus 4 pixels on each side. Drawn at the marker
                // minus 4, its innermost green rectangle sits one pixel outside the zoomed pixel
                // on every side.
                var tmp = new Bitmap(value + 8, value + 8);
                using (var g = Graphics.FromImage(tmp))
                {
                    g.DrawRectangle(Pens.Blue, 0, 0, value + 7, value + 7);
                    g.DrawRectangle(Pens.DarkOrange, 1, 1, value + 5, value + 5);
                    g.DrawRectangle(Pens.Orange, 2, 2, value + 3, value + 3);
                    g.DrawRectangle(Pens.Green, 3, 3, value + 1, value + 1);
                }

                this.m_HotLocationGlyph = tmp;

                // Same size and inner green rectangle as the hot glyph, but with three ellipses as
                // the outer rings.
                tmp = new Bitmap(value + 8, value + 8);
                using (var g = Graphics.FromImage(tmp))
                {
                    g.DrawEllipse(Pens.Blue, 0, 0, value + 7, value + 7);
                    g.DrawEllipse(Pens.DarkOrange, 1, 1, value + 5, value + 5);
                    g.DrawEllipse(Pens.Orange, 2, 2, value + 3, value + 3);
                    g.DrawRectangle(Pens.Green, 3, 3, value + 1, value + 1);
                }
                this.m_CurrentLocationGlyph = tmp;
                // This is the ratio of new zoom to old zoom, read before the field is overwritten;
                // going from 2 to 4 gives 2.
                var oldZoom = (double)value / (double)this.ZoomFactor;
                this.m_ZoomFactor = value;

                // Scaling the client-pixel markers by that ratio keeps their image position:
                // marker (10, 6) at zoom 2 is 5 image pixels in from the view, and after scaling
                // to (20, 12) at zoom 4 it still is.
                if (oldZoom != 1)
                {
                    this.HotLocation = new Point((int)(oldZoom * this.HotLocation.X), (int)(this.HotLocation.Y * oldZoom));
                    this.CurrentLocation = new Point((int)(oldZoom * this.CurrentLocation.X), (int)(this.CurrentLocation.Y * oldZoom));

                }
                // A new zoom changes how many image pixels fit in the client area, so the view may
                // need pulling back from the image end, with the current marker shifted along.
                this.AdjustViewPointIfNecessary(true);
                this.Invalidate();
            }
        }

        #endregion properties


        #region methods

        public void AdjustViewPointIfNecessary(Boolean AdjustCurrentLocation)
        {
            // With the view at PointL.Empty no adjustment is attempted.
            if (this.ViewPoint != PointL.Empty)
            {
                // tmp is the image size left after the view origin and one client area's worth of
                // image pixels; a negative axis means the view runs past the image end. Example:
                // width 1000, ViewPoint.X 950, client width 400 at zoom 4 (100 image pixels) gives
                // -50.
                var tmp = this.VirtualSize - this.ViewPoint - new Size(this.ClientSize.Width / this.ZoomFactor, this.ClientSize.Height / this.ZoomFactor);
                long newViewPointX;
                long newViewPointY;
                PointL newViewPoint;
                newViewPointX = this.ViewPoint.X;
                newViewPointY = this.ViewPoint.Y;

                if (tmp.Width < 0)
                {
                    // Pulls the view back so the last page ends at the image edge, or to 0 when
                    // the image is narrower than the client area; the example above gives 900.
                    newViewPointX = Math.Max(0, this.VirtualSize.Width - this.ClientSize.Width / this.ZoomFactor);                    
                }
                if (tmp.Height < 0)
                {
                    newViewPointY = Math.Max(0, this.VirtualSize.Height - this.ClientSize.Height / this.ZoomFactor);
                }
                newViewPoint = new PointL(newViewPointX, newViewPointY);
                // In the example the change is (-50, 0), so the current marker below moves 200
                // client pixels right at zoom 4.
                var viewPointChange = newViewPoint - this.ViewPoint;
                if (viewPointChange != PointL.Empty)
                {
                    this.ViewPoint = newViewPoint;
                    // Moving the view left by one image pixel should move the marker right on
                    // screen by one zoomed pixel, so the marker stays over the same image pixel
                    // after the pull-back. The ViewPoint setter already does this when a Scrolled
                    // handler is attached.
                    if (AdjustCurrentLocation && this.Scrolled == null)
                        this.CurrentLocation = new Point((int)(this.CurrentLocation.X - viewPointChange.X * this.ZoomFactor), (int)(this.CurrentLocation.Y - viewPointChange.Y * this.ZoomFactor));
                }
            }
        }

        #endregion methods


        #region Overridden events

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x02000000 is the Win32 WS_EX_COMPOSITED extended style, which has the window
                // and its children painted with double buffering; extended styles are read from
                // CreateParams when the window handle is created.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Any exception from the recalculation below is caught and discarded, so it never
            // escapes the resize.
            try
            {
                long newViewPointX, newViewPointY;

                newViewPointX = this.ViewPoint.X;
                newViewPointY = this.ViewPoint.Y;
                // The test is (image height plus ViewPoint.Y) times zoom below the client height.
                // When it holds, the new view row is the zoomed image height minus the client
                // height, floored at 0, in image pixels. Example: height 100, ViewPoint.Y 10, zoom
                // 2, client height 300: 220 < 300, so Y becomes max(0, 200 - 300) / 2 = 0.
                if (this.m_VirtualImage.VirtualSize.Height * this.ZoomFactor < (this.ClientSize.Height - this.ViewPoint.Y * this.ZoomFactor))
                {
                    newViewPointY = Math.Max(0, -(this.ClientSize.Height) + this.m_VirtualImage.VirtualSize.Height * this.ZoomFactor) / this.ZoomFactor;
                }

                // The same test and formula for the horizontal axis.
                if (this.m_VirtualImage.VirtualSize.Width * this.ZoomFactor < (this.ClientSize.Width - this.ViewPoint.X * this.ZoomFactor))
                {
                    newViewPointX = Math.Max(0, -(this.ClientSize.Width) + this.m_VirtualImage.VirtualSize.Width * this.ZoomFactor) / this.ZoomFactor;
                }
                // The hot marker is replaced by the zoomed distance the view moves, not shifted by
                // it; with no change it becomes the client origin.
                this.HotLocation = new Point((int)(this.ZoomFactor * (-newViewPointX + this.ViewPoint.X)), (int)(this.ZoomFactor * (-newViewPointY + this.ViewPoint.Y)));
                // Without a Scrolled handler the ViewPoint setter shifts no markers, so the
                // current marker is shifted here before the view changes.
                if (this.Scrolled == null)
                    this.CurrentLocation = new Point((int)(this.CurrentLocation.X + this.ZoomFactor * (-newViewPointX + this.ViewPoint.X)), (int)(this.CurrentLocation.Y + this.ZoomFactor * (-newViewPointY + this.ViewPoint.Y)));
                this.ViewPoint = new PointL(newViewPointX, newViewPointY);

                this.Invalidate();
            }
            catch { }
        }
        #endregion


        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (this.CheckboardBackground)
            {
                e.Graphics.FillRectangle(
                    this.m_CheckboardBrush,
                    e.ClipRectangle.X,
                    e.ClipRectangle.Y,
                    e.ClipRectangle.Width,
                    e.ClipRectangle.Height);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The mouse is snapped to the top-left of the zoomed image pixel under it and clamped
            // to the last image pixel: at zoom 4, (10, 7) becomes image (2, 1) and client (8, 4).
            this.m_DragStartMousePosition = PointL.Min(PointExtensions.Divide(e.Location, this.ZoomFactor), this.VirtualSize - 1) * this.ZoomFactor;
            this.m_DragStartViewPoint = this.ViewPoint;
            this.m_IsDragging = true;
            var region = new Region(new Rectangle(
                this.CurrentLocation.X - 4 - this.ZoomFactor,
                this.CurrentLocation.Y - 4 - this.ZoomFactor,
                8 + this.ZoomFactor + 2, 8 + this.ZoomFactor + 2));
            var oldCurrentLocation = this.CurrentLocation;
            // A click moves the current marker to the snapped pixel, raising its events unless
            // suspended.
            this.CurrentLocation = new Point((int)this.m_DragStartMousePosition.X, (int)this.m_DragStartMousePosition.Y);
            this.m_DragStartCurrentLocation = this.CurrentLocation;
            if (oldCurrentLocation != this.CurrentLocation)
            {
                region.Union(new Rectangle(
                    this.CurrentLocation.X - 4 - this.ZoomFactor,
                    this.CurrentLocation.Y - 4 - this.ZoomFactor,
                    8 + this.ZoomFactor + 1, 8 + this.ZoomFactor + 1));
                this.Invalidate();

            }
            // The hand cursor stays until FinalizeDrag resets it.
            this.Cursor = Cursors.Hand;
            base.OnMouseDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving the control ends any drag, the same as releasing the button.
            FinalizeDrag();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            FinalizeDrag();
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.m_IsDragging)
            {
                PointL delta;
                PointL step;

                // Total movement since the drag began, with both points snapped to image pixels.
                delta = PointL.Min(PointExtensions.Divide(e.Location, this.ZoomFactor), this.VirtualSize - 1) * this.ZoomFactor - this.m_DragStartMousePosition;
                // step is in image pixels and delta is rounded back to whole zoomed pixels: at
                // zoom 4, start (8, 4) and mouse now snapped at (20, 4) give step (3, 0) and delta
                // (12, 0).
                step = delta / this.ZoomFactor;
                delta = step * this.ZoomFactor;
                // Dragging right moves the view left so the image follows the mouse, floored at
                // PointL.Empty; from view (100, 50) the example gives (97, 50).
                this.ViewPoint = PointL.Max(PointL.Empty, this.m_DragStartViewPoint - step);
                // The marker moves with the mouse by delta, (8, 4) to (20, 4): image X is 97 + 5 =
                // 102, as 100 + 2 was before, so the grabbed pixel stays under the marker. This
                // overwrites any shift the ViewPoint setter made.
                this.CurrentLocation = new Point(
                    this.m_DragStartCurrentLocation.X + (int)delta.X,
                    this.m_DragStartCurrentLocation.Y + (int)delta.Y);
                // During a drag the hot marker is kept on the current marker.
                this.HotLocation = this.CurrentLocation;
                if (this.Scrolling != null)
                {
                    var e1 = new LocationChangingEventArgs(this.m_DragStartViewPoint, this.ViewPoint, this.ViewPoint + PointExtensions.Divide(this.HotLocation, this.ZoomFactor));
                    Scrolling(this, e1);
                }
                this.Invalidate();
                base.OnMouseMove(e);
                return;
            }


            var glyphSize = new Size(this.m_HotLocationGlyph.Width, this.m_HotLocationGlyph.Height);
            var oldLocation = new Point(HotLocation.X - m_HotLocationGlyph.Width, HotLocation.Y - m_HotLocationGlyph.Height);
            var region = new Region(new Rectangle(oldLocation, glyphSize));

            var oldHotLocation = this.HotLocation;
            // Snapped like OnMouseDown, but clamped to the last image pixel relative to the view,
            // so the hot marker cannot pass the image's right or bottom edge.
            var newLocation = PointL.Min(PointExtensions.Divide(e.Location, this.ZoomFactor), this.VirtualSize - this.ViewPoint - 1) * this.ZoomFactor;
            this.HotLocation = new Point((int)newLocation.X, (int)newLocation.Y);

            if (oldHotLocation != this.HotLocation || this.m_IsDragging)
            {
                oldLocation = new Point(HotLocation.X - m_HotLocationGlyph.Width / 2 - 4, HotLocation.Y - m_HotLocationGlyph.Height / 2 - 4);
                region.Union(new Rectangle(oldLocation, glyphSize));
                this.Invalidate();
            }
            base.OnMouseMove(e);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // When the clip rectangle reaches outside the visible clip bounds and its size is not
            // a whole number of tiles, this paint is abandoned and replaced by one tile-aligned
            // invalidation.
            if (!e.Graphics.VisibleClipBounds.Contains(e.ClipRectangle))
            {
                if (e.ClipRectangle.Width % TileSize.Width != 0 || e.ClipRectangle.Height % TileSize.Height != 0)
                {
                    // Example with 125x30 tiles and clip (130, 40, 50, 20): x = 125, y = 30, right
                    // = (180 + 125) / 125 * 125 = 250, bottom = (60 + 30) / 30 * 30 = 90, so (125,
                    // 30, 125, 60) is invalidated. An edge already on a tile boundary grows by one
                    // tile.
                    var x = e.ClipRectangle.X / TileSize.Width * TileSize.Width;
                    var y = e.ClipRectangle.Y / TileSize.Height * TileSize.Height;

                    var right = (e.ClipRectangle.Right + TileSize.Width) / TileSize.Width * TileSize.Width ;
                    var bottom  = (e.ClipRectangle.Bottom + TileSize.Height) / TileSize.Height * TileSize.Height;

                    this.Invalidate(new Rectangle(x, y, right - x, bottom - y));

                    return;
                }
            } 
            var position = Point.Empty;
            // position receives the client point where the first returned tile is drawn.
            Image[,] imageSection = m_VirtualImage.GetImageSection(this.ViewPoint, e.ClipRectangle, this.ZoomFactor, out position);

            int c = imageSection.GetLength(0);
            int r = imageSection.GetLength(1);
            var imageSize = new Size(this.ZoomFactor * m_VirtualImage.TileSize.Width, 0);
            var imagePosition = position;
            // The second index steps right by one zoomed tile width; the first steps down by one
            // zoomed tile height with X reset to position.X, so tiles are drawn row by row.
            for (int i = 0; i < c; i++)
            {
                for (int j = 0; j < r; j++)
                {
                    e.Graphics.DrawImage(imageSection[i, j], imagePosition);
                    imagePosition += imageSize;
                }
                imagePosition = new Point(position.X, imagePosition.Y + m_VirtualImage.TileSize.Height * this.ZoomFactor);
            }
            var shift = this.ZoomFactor;
            if ((this.MousePointerVisibility & SyveNor.WinForms.MousePointerVisibility.HotLocation) ==
                SyveNor.WinForms.MousePointerVisibility.HotLocation &&
                this.m_HotLocationGlyph != null &&
                this.m_HotLocation.X >= 0 &&
                this.m_HotLocation.Y >= 0)
            {
                // The glyph is drawn 4 pixels up and left of the marker snapped to the zoom grid,
                // which frames the zoomed pixel; a glyph whose top would be at 10000 or more is
                // not drawn.
                var yy = this.m_HotLocation.Y / shift * shift - 4;
                if (yy < 10000)
                    e.Graphics.DrawImage(
                    this.m_HotLocationGlyph,
                    this.m_HotLocation.X / this.ZoomFactor * this.ZoomFactor - 4,
                    yy);
            }

            if ((this.MousePointerVisibility &
                SyveNor.WinForms.MousePointerVisibility.CurrentLocation) ==
                 SyveNor.WinForms.MousePointerVisibility.CurrentLocation
                &&
                this.m_CurrentLocationGlyph != null &&
                this.m_CurrentLocation.X >= 0 &&
                this.m_CurrentLocation.Y >= 0 )
            {
                // Same placement rule for the current-location glyph.
                var yy = this.m_CurrentLocation.Y / shift * shift - 4;
                if (yy < 10000)
                    e.Graphics.DrawImage(
                    this.m_CurrentLocationGlyph,
                    this.m_CurrentLocation.X / shift * shift - 4,
                    yy);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool done = false;
            int shift;
            shift = this.ZoomFactor;

            // Keys are matched on the exact keyData, so a combination not listed falls through to
            // the base class.
            switch (keyData)
            {
                case Keys.Left:
                    {
                        // Each arrow moves one image pixel, which is ZoomFactor client pixels.
                        var newCurrentLocationX = CurrentLocation.X - shift;
                        if (this.VerifyAddress != null)
                        {
                            var newLocation = new Point(newCurrentLocationX, this.CurrentLocation.Y);

                            var newGlobalLocation = this.ViewPoint + PointExtensions.Divide(newLocation, ZoomFactor);
                            var e = new LocationChangingEventArgs(CurrentLocation, newLocation, newGlobalLocation);
                            this.VerifyAddress(this, e);

                            // A target left of the client area scrolls the view one image pixel
                            // left instead and parks the marker at column 0; at ViewPoint.X 0
                            // nothing moves.
                            if (e.NewLocation.X >= 0)
                            {
                                this.CurrentLocation = new Point((int)e.NewLocation.X, (int)e.NewLocation.Y);
                            }
                            else
                            {

                                if (this.ViewPoint.X >= 1)
                                {
                                    this.ViewPoint = new PointL(this.ViewPoint.X - 1, this.ViewPoint.Y);
                                    this.CurrentLocation = new Point(0, this.CurrentLocation.Y);
                                }
                            }
                        }
                        done = true;
                        break;
                    }
                case Keys.Right:
                    {
                        var newCurrentLocationX = CurrentLocation.X + shift;
                        if (this.VerifyAddress != null)
                        {
                            var newLocation = new Point(newCurrentLocationX, this.CurrentLocation.Y);
                            var newGlobalLocation = this.ViewPoint + PointExtensions.Divide(newLocation, ZoomFactor);
                            var e = new LocationChangingEventArgs(CurrentLocation, newLocation, newGlobalLocation);
                            this.VerifyAddress(this, e);
                            // The right limit is the visible width in whole image pixels, capped
                            // by the image width, in client pixels. Beyond it the view scrolls one
                            // pixel right if image remains to the right, and the marker is placed
                            // at (client width / zoom) * zoom.
                            if (e.NewLocation.X < Math.Min(this.VirtualSize.Width, this.ClientSize.Width / this.ZoomFactor) * this.ZoomFactor)
                            {
                                this.CurrentLocation = new Point((int)e.NewLocation.X, this.CurrentLocation.Y);
                            }
                            else
                            {
                                if (this.VirtualSize.Width - this.ViewPoint.X - this.ClientSize.Width / this.ZoomFactor > 0)
                                {
                                    this.ViewPoint = new PointL(this.ViewPoint.X + 1, this.ViewPoint.Y);
                                    this.CurrentLocation = new Point((this.ClientSize.Width / this.ZoomFactor) * this.ZoomFactor, this.CurrentLocation.Y);
                                }
                            }
                        }
                        done = true;
                        break;
                    }
                case Keys.Up:
                    {
                        var newCurrentLocationY = CurrentLocation.Y - shift;
                        if (this.VerifyAddress != null)
                        {
                            var newLocation = new Point(this.CurrentLocation.X, newCurrentLocationY);
                            var newGlobalLocation = this.ViewPoint + PointExtensions.Divide(newLocation, ZoomFactor);
                            var e = new LocationChangingEventArgs(CurrentLocation, newLocation, newGlobalLocation);
                            this.VerifyAddress(this, e);
                            // Same rule as Left, applied vertically.
                            if (e.NewLocation.Y >= 0)
                            {
                                this.CurrentLocation = new Point((int)e.NewLocation.X, (int)e.NewLocation.Y);
                            }
                            else
                            {
                                if (this.ViewPoint.Y >= 1)
                                {
                                    this.ViewPoint = new PointL(this.ViewPoint.X, this.ViewPoint.Y - 1);
                                    this.CurrentLocation = new Point((int)e.NewLocation.X, 0);
                                }
                            }
                        }
                        done = true;
                        break;
                    }
                case Keys.Down:
                    {
                        var newCurrentLocationY = CurrentLocation.Y + shift;
                        if (this.VerifyAddress != null)
                        {
                            var newLocation = new Point(this.CurrentLocation.X, newCurrentLocationY);
                            var newGlobalLocation = this.ViewPoint + PointExtensions.Divide(newLocation, ZoomFactor);
                            var e = new LocationChangingEventArgs(CurrentLocation, newLocation, newGlobalLocation);
                            this.VerifyAddress(this, e);
                            // Down accepts a target up to and including the limit. Otherwise the
                            // view scrolls one row down and the marker is placed at Height /
                            // ZoomFactor * ZoomFactor.
                            if (e.NewLocation.Y <= Math.Min(this.VirtualSize.Height, this.ClientSize.Height / this.ZoomFactor) * this.ZoomFactor)
                            {
                                this.CurrentLocation = new Point((int)e.NewLocation.X, (int)e.NewLocation.Y);
                            }
                            else
                            {
                                this.ViewPoint = new PointL(this.ViewPoint.X, this.ViewPoint.Y + 1);
                                this.CurrentLocation = new Point(this.CurrentLocation.X, (this.Height / this.ZoomFactor) * this.ZoomFactor);

                            }
                        }
                        done = true;
                        break;
                    }
                case Keys.Home:
                    {
                        // Home puts both the view and the marker on image column 0, keeping the
                        // row.
                        if (this.ViewPoint.X != 0)
                        {
                            this.ViewPoint = new PointL(0, this.ViewPoint.Y);
                        }
                        var x = 0;
                        this.CurrentLocation = new Point(x, this.CurrentLocation.Y);
                        done = true;
                        break;
                    }
                case Keys.End:
                    {
                        // End puts the view on the last page and the marker on the last fully
                        // visible column: width 1000, client width 400, zoom 4 give marker X
                        // min(999, 99) * 4 = 396 and view X 900, so the marker sits on image
                        // column 999.
                        var newCurrentLocationX = (int)Math.Min(this.VirtualSize.Width - 1, ((this.ClientSize.Width - this.ZoomFactor) / this.ZoomFactor)) * this.ZoomFactor;
                        this.ViewPoint = new PointL(
                        Math.Max(0, this.m_VirtualImage.VirtualSize.Width - this.ClientSize.Width / this.ZoomFactor),
                        this.ViewPoint.Y);
                        this.CurrentLocation = new Point(newCurrentLocationX, this.CurrentLocation.Y);
                        done = true;
                        break;
                    }
                // Shift or Ctrl+End asks CurrentLocationChanging handlers for the end position:
                // the args carry long.MaxValue in both axes, and the NewLocation they leave is
                // divided by ZoomFactor and applied as a global location. Without a handler the
                // key is not consumed.
                case Keys.End | Keys.Shift:
                case Keys.End | Keys.Control:
                    if (this.CurrentLocationChanging != null)
                    {
                        var e = new LocationChangingEventArgs(CurrentLocation, CurrentLocation, new PointL(long.MaxValue, long.MaxValue));
                        this.CurrentLocationChanging(this, e);
                        var newLocation = e.NewLocation;
                        this.GlobalCurrentLocation = newLocation / ZoomFactor;
                        done = true;
                    };
                    break;
                case Keys.Home | Keys.Shift:
                case Keys.Home | Keys.Control:
                    // Shift or Ctrl+Home goes to the image origin and is consumed whether or not
                    // anything moved.
                    this.ViewPoint = new PointL(0, 0);
                    this.CurrentLocation = new Point(0, 0);
                    done = true;
                    break;
            }
            if (done)
            {

                // Returning true marks the key as handled, so it goes no further in key
                // processing; the whole control is invalidated first.
                this.Invalidate();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void FinalizeDrag()
        {
            // Does nothing when no drag is running, so both mouse-up and mouse-leave can call it.
            if (this.m_IsDragging)
            {
                this.m_IsDragging = false;
                this.Cursor = Cursors.Default;
            }
        }

        private TextureBrush MakeCheckBoardBrush()
        {
            // A 32-pixel tile with light gray top-left and bottom-right quarters gives 16-pixel
            // checker squares when tiled.
            using (var bitmap = new Bitmap(32, 32))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(Brushes.White, 0, 0, 32, 32);
                    g.FillRectangle(Brushes.LightGray, 0, 0, 16, 16);
                    g.FillRectangle(Brushes.LightGray, 16, 16, 16, 16);
                }
                return new TextureBrush(bitmap);
            }
        }

        public Boolean IsVisible(PointL location)
        {
            // Both comparisons are strict, using PointL's operators; the upper bound is ViewPoint
            // plus the client area in image pixels.
            return location > this.ViewPoint && location < this.ViewPoint + PointExtensions.Divide(this.ClientSize, this.ZoomFactor);
        }

        public void MakeVisible(PointL location, LocationApproximation currentPointerNewPosition)
        {
            // Events stay suspended for the whole call, so the scroll raises no current-location
            // events.
            this.suspendEvents = true;
            if (!IsVisible(location))
            {
                // The new view is the location divided by the page size in image pixels and
                // multiplied back, then pulled back from the image end.
                var p1 = location / PointExtensions.Divide(this.ClientSize, this.ZoomFactor);
                this.ViewPoint = p1 * PointExtensions.Divide(this.ClientSize, this.ZoomFactor);
                // False here because GlobalCurrentLocation, the caller in this class, sets the
                // current marker right after.
                this.AdjustViewPointIfNecessary(false);
            }

            this.Invalidate();
            this.suspendEvents = false;
        }

        private void VirtualPictureBoxNew_Load(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The checker brush and both glyph bitmaps belong to this control and are released
                // with its components.
                this.m_CheckboardBrush.Dispose();
                this.m_CurrentLocationGlyph.Dispose();
                this.m_HotLocationGlyph.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveImageAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyImageToClipboardToolStripMenuItem;


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveImageAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyImageToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveImageAsToolStripMenuItem,
            this.copyImageToClipboardToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(208, 48);
            // 
            // saveImageAsToolStripMenuItem
            // 
            this.saveImageAsToolStripMenuItem.Name = "saveImageAsToolStripMenuItem";
            this.saveImageAsToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.saveImageAsToolStripMenuItem.Text = "Save Image As...";
            // 
            // copyImageToClipboardToolStripMenuItem
            // 
            this.copyImageToClipboardToolStripMenuItem.Name = "copyImageToClipboardToolStripMenuItem";
            this.copyImageToClipboardToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.copyImageToClipboardToolStripMenuItem.Text = "Copy Image to Clipboard";
            // 
            // VirtualPictureBoxNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(16, 16);
            this.Name = "VirtualPictureBoxNew";
            this.Load += new System.EventHandler(this.VirtualPictureBoxNew_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
