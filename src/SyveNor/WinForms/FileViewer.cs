/*
 * Shows the bytes of a stream as a scrollable, zoomable image and translates between image pixels
 * and byte addresses. Setting FileName, FileStream or a layout property goes through Relayout,
 * which reads the length, sizes the virtual image, drops cached blocks and puts the location back
 * on CurrentAddress. Tiles requested by the base class are drawn by RenderTile from square blocks
 * that BlockPixels reads, averages, colours and caches. Reads of the stream are serialised by
 * m_StreamLock, and the block cache and its generation counter are guarded by locking m_Blocks.
 * Location changes from the base class are moved onto pixels with data and reported with address,
 * value and colour. m_Relayout silences this while the code moves the location itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using HexViewer;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Draws a file as an image: each pixel stands for BytesPerPixel bytes (their average value)
    /// coloured through ColorMap, PixelsPerLine pixels wide. The file is cut into square blocks of
    /// PixelsPerLine x PixelsPerLine pixels, stacked downwards; within a block the pixels run in
    /// rows (Linear) or along a Hilbert curve (Hilbert), both drawn by Hilbert.
    /// </summary>
    public class FileViewer : VirtualPictureBoxScrollable
    {
        public event EventHandler<EventArgs> ZoomChanged;
        public event EventHandler<EventArgs> ImageWidthChanged;
        public event EventHandler<EventArgs> DensityChanged;
        public event EventHandler<EventArgs> VisualizerModeChanged;
        public event EventHandler<EventArgs> ColorMapChanged;
        public event EventHandler<EventArgs> PropertyGridVisiblityChanged;
        public new event EventHandler<LocationChangedEventArgs> CurrentLocationChanged;
        public new event EventHandler<LocationChangedEventArgs> HotLocationChanged;

        /// <summary>
        /// Caps the memory used by cached blocks at 32 MiB. With 256 pixels per line a block takes
        /// 256 KiB, so 128 blocks are kept; at least 2 are always kept.
        /// </summary>
        private const int BlockMemoryBudget = 32 << 20;
        /// <summary>
        /// The number of image rows rendered into each temporary PNG when saving.
        /// </summary>
        private const int SavedStripRows = 512;
        private readonly object m_StreamLock = new object();
        /// <summary>
        /// Drawn blocks by block number, each W x W premultiplied ARGB pixels.
        /// </summary>
        private readonly Dictionary<long, int[]> m_Blocks = new Dictionary<long, int[]>();
        /// <summary>
        /// Records the order blocks were cached in, so the oldest is evicted first.
        /// </summary>
        private readonly Queue<long> m_BlockOrder = new Queue<long>();
        /// <summary>
        /// ClearImage increments this. A block finished under an older generation is returned to
        /// its caller but not cached.
        /// </summary>
        private int m_Generation;
        private Stream m_FileStream;
        /// <summary>
        /// Only a stream opened through FileName is owned, and only an owned stream is disposed
        /// when replaced.
        /// </summary>
        private bool m_OwnsStream;
        private string m_FileName;
        private long m_Length;
        private long m_CurrentAddress;
        /// <summary>
        /// Set while the code itself moves the location or zoom, so the location handlers neither
        /// correct nor report those moves.
        /// </summary>
        private bool m_Relayout;
        private PixelsPerLineEnum m_PixelsPerLine = PixelsPerLineEnum.Pixels_256;
        private BytesPerPixel m_BytesPerPixel = BytesPerPixel.Bytes_1;
        private VisualizerDisplayMode m_VisualizerMode = VisualizerDisplayMode.Linear;
        /// <summary>
        /// Null means the colours come from the active map in the settings.
        /// </summary>
        private Color[] m_ColorMap;
        private string m_ColorMapName;
        /// <summary>
        /// Stays null until ColorMaps is set; the menu then lists only the current name.
        /// </summary>
        private string[] m_ColorMaps;
        private bool m_PropertyGridVisible = true;
        private readonly ContextMenuStrip m_Menu = new ContextMenuStrip();
        private readonly ToolStripMenuItem m_ColorMapMenu = new ToolStripMenuItem("Color Map");

        public FileViewer()
        {
            // The image stays empty until a stream with data is set.
            VirtualSize = SizeL.Empty;
            m_Menu.Items.Add(EnumMenu("Zoom", typeof(ZoomFactorEnum), () => (ZoomFactorEnum)ZoomFactor, v => ZoomFactor = (int)v));
            m_Menu.Items.Add(EnumMenu("Image Width", typeof(PixelsPerLineEnum), () => PixelsPerLine, v => PixelsPerLine = (PixelsPerLineEnum)v));
            m_Menu.Items.Add(EnumMenu("Density", typeof(BytesPerPixel), () => BytesPerPixel, v => BytesPerPixel = (BytesPerPixel)v));
            m_Menu.Items.Add(EnumMenu("Mode", typeof(VisualizerDisplayMode), () => VisualizerMode, v => VisualizerMode = (VisualizerDisplayMode)v));
            m_Menu.Items.Add(m_ColorMapMenu);
            // A placeholder makes the entry open as a submenu; DropDownOpening replaces it with
            // the real names.
            m_ColorMapMenu.DropDownItems.Add(new ToolStripMenuItem());
            m_ColorMapMenu.DropDownOpening += (s, e) =>
            {
                // The list is rebuilt on every opening, so new map names and the current choice
                // show up.
                m_ColorMapMenu.DropDownItems.Clear();
                foreach (string name in m_ColorMaps ?? new[] { ColorMapName })
                {
                    var item = new ToolStripEnhancedMenuItem { Text = name, AssociatedEnumValue = name, RadioButtonGroupName = "ColorMap", Checked = name == ColorMapName };
                    // Choosing a map only sets ColorMapName and raises ColorMapChanged; the drawn
                    // colours change when ColorMap is set.
                    item.Click += (s1, e1) => ColorMapName = (string)((ToolStripEnhancedMenuItem)s1).AssociatedEnumValue;
                    m_ColorMapMenu.DropDownItems.Add(item);
                }
            };
            var properties = new ToolStripMenuItem("Show Properties");
            properties.Click += (s, e) => PropertyGridVisible = !PropertyGridVisible;
            m_Menu.Opening += (s, e) => properties.Checked = PropertyGridVisible;
            m_Menu.Items.Add(properties);
            m_Menu.Items.Add(new ToolStripSeparator());
            m_Menu.Items.Add(new ToolStripMenuItem("Go To...", null, (s, e) => ShowGoToDialog(), Keys.Control | Keys.G));
            m_Menu.Items.Add(new ToolStripMenuItem("Save Image As...", null, (s, e) => SaveImage()));
            // Attaches the menu to every child control present at this point, which the base class
            // created.
            foreach (Control control in Controls)
            {
                control.ContextMenuStrip = m_Menu;
            }
        }

        /// <summary>
        /// Builds a submenu with one item per value of enumType, labelled by
        /// EnumDescriptionTypeConverter. A click passes the item's value to apply, and opening the
        /// submenu checks the item whose value equals current().
        /// </summary>
        private ToolStripMenuItem EnumMenu(string text, Type enumType, Func<object> current, Action<object> apply)
        {
            var menu = new ToolStripMenuItem(text);
            var converter = new EnumDescriptionTypeConverter(enumType);
            foreach (object value in Enum.GetValues(enumType))
            {
                var item = new ToolStripEnhancedMenuItem { Text = converter.ConvertToString(value), AssociatedEnumValue = value, RadioButtonGroupName = text };
                item.Click += (s, e) => apply(((ToolStripEnhancedMenuItem)s).AssociatedEnumValue);
                menu.DropDownItems.Add(item);
            }
            menu.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripEnhancedMenuItem item in menu.DropDownItems)
                {
                    // Equals compares boxed values, so current must return the same enum type.
                    // Zoom, for instance, casts ZoomFactor to ZoomFactorEnum.
                    item.Checked = item.AssociatedEnumValue.Equals(current());
                }
            };
            return menu;
        }

        #region properties

        public PixelsPerLineEnum PixelsPerLine
        {
            get { return m_PixelsPerLine; }
            set
            {
                if (m_PixelsPerLine != value)
                {
                    m_PixelsPerLine = value;
                    // Relayout runs before the event, so handlers already see the new size and
                    // location.
                    Relayout();
                    ImageWidthChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public BytesPerPixel BytesPerPixel
        {
            get { return m_BytesPerPixel; }
            set
            {
                if (m_BytesPerPixel != value)
                {
                    m_BytesPerPixel = value;
                    Relayout();
                    DensityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public VisualizerDisplayMode VisualizerMode
        {
            get { return m_VisualizerMode; }
            set
            {
                if (m_VisualizerMode != value)
                {
                    m_VisualizerMode = value;
                    Relayout();
                    VisualizerModeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public new int ZoomFactor
        {
            get { return base.ZoomFactor; }
            set
            {
                if (value != base.ZoomFactor)
                {
                    // While the base class rescales, its location events are ignored. Afterwards
                    // PlaceCurrentAddress puts the location back on the same byte and reports it
                    // once.
                    m_Relayout = true;
                    try
                    {
                        base.ZoomFactor = value;
                    }
                    finally
                    {
                        m_Relayout = false;
                    }
                    PlaceCurrentAddress();
                    ZoomChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The colours (one per byte value); until one is set, those of the active map in the
        /// settings.
        /// </summary>
        public Color[] ColorMap
        {
            get { return m_ColorMap ?? HexViewer.Settings.Instance.ActiveVisualizerColorMap().Colors; }
            set
            {
                m_ColorMap = value;
                // Cached blocks were coloured with the old map, so they must be drawn again.
                ClearImage();
            }
        }

        public string ColorMapName
        {
            get { return m_ColorMapName ?? HexViewer.Settings.Instance.ActiveVisualizerColorMap().Name; }
            set
            {
                // Null is ignored, and setting the same name raises no event.
                if (value != null && value != m_ColorMapName)
                {
                    m_ColorMapName = value;
                    ColorMapChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The names of the maps to choose from; setting them (the maps were edited) draws again
        /// with the active map of the settings.
        /// </summary>
        public string[] ColorMaps
        {
            set
            {
                m_ColorMaps = value;
                // Clearing both fields makes the ColorMap and ColorMapName getters fall back to
                // the settings.
                m_ColorMapName = null;
                m_ColorMap = null;
                ClearImage();
            }
        }

        public bool PropertyGridVisible
        {
            get { return m_PropertyGridVisible; }
            set
            {
                if (m_PropertyGridVisible != value)
                {
                    m_PropertyGridVisible = value;
                    PropertyGridVisiblityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Opens the file (read only, shared) and shows it; null or empty shows nothing.
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set
            {
                // The shared modes let other processes keep writing to or deleting the file. If
                // opening throws, SetStream is never reached and the old stream stays shown.
                Stream stream = string.IsNullOrEmpty(value) ? null : new FileStream(value, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                SetStream(stream, true);
                // This is set after SetStream because SetStream resets m_FileName.
                m_FileName = value;
            }
        }

        public Stream FileStream
        {
            get { return m_FileStream; }
            set
            {
                // The same stream is ignored. A stream set here is not owned, so this viewer never
                // disposes it.
                if (value != m_FileStream)
                {
                    SetStream(value, false);
                }
            }
        }

        /// <summary>
        /// The address at the current location; setting it moves the location to its pixel.
        /// </summary>
        public long CurrentAddress
        {
            get { return m_CurrentAddress; }
            set
            {
                // Negative addresses become 0; PlaceCurrentAddress caps the address at the last
                // byte.
                m_CurrentAddress = Math.Max(0, value);
                PlaceCurrentAddress();
            }
        }

        private long LineWidth { get { return (long)m_PixelsPerLine; } }

        private long Density { get { return (long)m_BytesPerPixel; } }

        /// <summary>
        /// Rounds up, so a trailing partial pixel counts. For example, 10 bytes at 4 bytes a pixel
        /// give 3 pixels, the last holding 2 bytes.
        /// </summary>
        private long PixelCount { get { return (m_Length + Density - 1) / Density; } }

        #endregion

        #region layout: pixel <-> address

        /// <summary>
        /// The address of the first byte of the pixel at p; outside the data, of the nearest pixel
        /// with data.
        /// </summary>
        internal long AddressOf(PointL p)
        {
            // With no data every pixel maps to address 0.
            long pixels = PixelCount;
            if (pixels == 0)
            {
                return 0;
            }
            long w = LineWidth;
            // X is clamped into the line, but Y only from below; rows past the data are handled by
            // the clamps further down.
            long x = Math.Min(Math.Max(0, p.X), w - 1);
            long y = Math.Max(0, p.Y);
            long index;
            if (m_VisualizerMode == VisualizerDisplayMode.Hilbert)
            {
                // Each block covers W rows, so the block number is the row divided by W, capped at
                // the last block. With W = 256 and 100000 pixels the last block is (99999) / 65536
                // = 1.
                long block = Math.Min(y / w, (pixels - 1) / (w * w));
                long blockStart = block * w * w;
                // Rows past the last block are held to its last row.
                y = Math.Min(y, block * w + w - 1);
                // The last block may be partial, here 100000 - 65536 = 34464 pixels; xy2d is given
                // that count.
                int count = (int)Math.Min(w * w, pixels - blockStart);
                index = blockStart + Hilbert.xy2d((int)w, (int)x, (int)(y % w), count);
            }
            else
            {
                // Linear mode runs row by row. For example, with W = 256, pixel (3, 2) is index
                // 515.
                index = y * w + x;
            }
            // A pixel past the data is clamped to the last one, then scaled to its first byte.
            // With 4 bytes a pixel, index 515 gives address 2060.
            return Math.Min(index, pixels - 1) * Density;
        }

        /// <summary>
        /// The pixel that shows the byte at address.
        /// </summary>
        internal PointL PixelOf(long address)
        {
            long w = LineWidth;
            // The address is clamped into the data and divided by the pixel size. With no data
            // this yields pixel index 0.
            long index = Math.Max(0, Math.Min(address, m_Length - 1)) / Density;
            if (m_VisualizerMode == VisualizerDisplayMode.Hilbert)
            {
                int x = 0, y = 0;
                // Blocks stack downwards W rows apart. With W = 256, index 70000 is block 1 at
                // curve position 4464, and its row is that point's Y plus 256.
                Hilbert.d2xy((int)w, (int)(index % (w * w)), ref x, ref y);
                return new PointL(x, index / (w * w) * w + y);
            }
            // For example, with W = 256, index 515 is (3, 2).
            return new PointL(index % w, index / w);
        }

        private void SetStream(Stream stream, bool owned)
        {
            lock (m_StreamLock)
            {
                // A stream the caller passed in through FileStream is left open.
                if (m_OwnsStream && m_FileStream != null)
                {
                    m_FileStream.Dispose();
                }
                m_FileStream = stream;
                m_OwnsStream = owned;
                m_FileName = null;
            }
            // Relayout reads the new stream's length and redraws.
            Relayout();
        }

        /// <summary>
        /// Sizes the image for the data and settings, drops what was drawn, and puts the location
        /// back on the current address.
        /// </summary>
        private void Relayout()
        {
            lock (m_StreamLock)
            {
                m_Length = m_FileStream == null ? 0 : m_FileStream.Length;
            }
            long w = LineWidth;
            // Hilbert mode rounds up to whole blocks of W rows, while linear mode rounds the pixel
            // count up to whole rows. With W = 256 and 100000 pixels, Hilbert gives 2 blocks, or
            // 512 rows, and linear gives 391 rows.
            long rows = m_VisualizerMode == VisualizerDisplayMode.Hilbert
                ? (PixelCount + w * w - 1) / (w * w) * w
                : (PixelCount + w - 1) / w;
            // Resizing can move the location; the flag keeps those moves from being corrected or
            // reported.
            m_Relayout = true;
            try
            {
                ClearImage();
                VirtualSize = rows == 0 ? SizeL.Empty : new SizeL(w, rows);
            }
            finally
            {
                m_Relayout = false;
            }
            PlaceCurrentAddress();
        }

        private void ClearImage()
        {
            lock (m_Blocks)
            {
                // Bumping the generation stops any BlockPixels call still running from caching a
                // block drawn with the old settings.
                m_Generation++;
                m_Blocks.Clear();
                m_BlockOrder.Clear();
            }
            Clear();
            Invalidate(true);
        }

        private void PlaceCurrentAddress()
        {
            if (m_FileStream == null || m_Length == 0)
            {
                return;
            }
            // Keeps the address on the last byte when the data shrank or the setter went past the
            // end.
            m_CurrentAddress = Math.Min(m_CurrentAddress, m_Length - 1);
            // With the flag set, the move is neither corrected nor reported by the handlers;
            // RaiseCurrentLocationChanged then reports it exactly once.
            m_Relayout = true;
            try
            {
                GlobalCurrentLocation = PixelOf(m_CurrentAddress);
            }
            finally
            {
                m_Relayout = false;
            }
            RaiseCurrentLocationChanged();
        }

        #endregion

        #region reading and drawing

        /// <summary>
        /// Fills buffer from address and returns the number of bytes read. It loops because Read
        /// may return fewer bytes than asked, and the result is short at the end of the data.
        /// Setting Position and reading under one lock keeps concurrent callers from moving each
        /// other's position.
        /// </summary>
        private int ReadAt(long address, byte[] buffer, int count)
        {
            lock (m_StreamLock)
            {
                if (m_FileStream == null || address >= m_Length)
                {
                    return 0;
                }
                m_FileStream.Position = address;
                int total = 0;
                while (total < count)
                {
                    int read = m_FileStream.Read(buffer, total, count - total);
                    if (read <= 0)
                    {
                        break;
                    }
                    total += read;
                }
                return total;
            }
        }

        /// <summary>
        /// The average value of the bytes of the pixel that begins at address.
        /// </summary>
        internal int ValueAt(long address)
        {
            // Averages only the bytes actually read, truncating. If a pixel of 4 bytes has only
            // the bytes 10 and 20 left, its value is 15.
            var buffer = new byte[Density];
            int read = ReadAt(address, buffer, buffer.Length);
            long sum = 0;
            for (int i = 0; i < read; i++)
            {
                sum += buffer[i];
            }
            return read == 0 ? 0 : (int)(sum / read);
        }

        /// <summary>
        /// Block number block drawn (W x W pixels, 32bpp premultiplied ARGB; no data = transparent),
        /// or null past the data or when cancelled.
        /// </summary>
        private int[] BlockPixels(long block, CancellationToken token)
        {
            int generation;
            int[] pixels;
            lock (m_Blocks)
            {
                // A cached block is returned without touching the stream.
                if (m_Blocks.TryGetValue(block, out pixels))
                {
                    return pixels;
                }
                // The generation is remembered so the result is cached only if no ClearImage
                // happened meanwhile.
                generation = m_Generation;
            }
            long w = LineWidth, density = Density;
            long first = block * w * w;
            // The last block may be partial, and a block past the data has no pixels.
            int count = (int)Math.Min(w * w, PixelCount - first);
            if (count <= 0)
            {
                return null;
            }
            var values = new byte[count];
            // Reads about 1 MiB at a time. At 4 bytes a pixel that is 262144 pixels, or a 1 MiB
            // buffer.
            int chunkPixels = (int)Math.Max(1, (1 << 20) / density);
            var buffer = new byte[chunkPixels * density];
            for (int i = 0; i < count; i += chunkPixels)
            {
                // Cancellation is checked once per chunk.
                if (token.IsCancellationRequested)
                {
                    return null;
                }
                int n = Math.Min(chunkPixels, count - i);
                int read = ReadAt((first + i) * density, buffer, (int)(n * density));
                for (int k = 0; k < n; k++)
                {
                    int start = (int)(k * density);
                    // The last pixel may have fewer bytes. If the data shrank after Relayout, the
                    // read can fall short, and the missing pixels get value 0.
                    int length = (int)Math.Min(density, read - start);
                    long sum = 0;
                    for (int j = 0; j < length; j++)
                    {
                        sum += buffer[start + j];
                    }
                    values[i + k] = length <= 0 ? (byte)0 : (byte)(sum / length);
                }
            }
            var hilbert = new Hilbert();
            using (Bitmap bitmap = m_VisualizerMode == VisualizerDisplayMode.Hilbert
                ? hilbert.DrawHilbert((int)w, values, ColorMap)
                : hilbert.DrawLinear((int)w, values, ColorMap))
            {
                pixels = new int[w * w];
                // Locking in premultiplied ARGB converts the drawn bitmap into the same format
                // RenderTile writes. Each 32-bit row is exactly W ints, so one copy fills the
                // array.
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, (int)w, (int)w), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);
            }
            lock (m_Blocks)
            {
                if (generation == m_Generation)
                {
                    m_Blocks[block] = pixels;
                    m_BlockOrder.Enqueue(block);
                    // Evicts the oldest blocks until the count fits the budget, keeping at least
                    // 2.
                    while (m_BlockOrder.Count > Math.Max(2, BlockMemoryBudget / (4 * w * w)))
                    {
                        m_Blocks.Remove(m_BlockOrder.Dequeue());
                    }
                }
            }
            return pixels;
        }

        /// <summary>
        /// The part of the image at location (image pixels) of the given size, each pixel drawn
        /// zoom x zoom; null when cancelled.
        /// </summary>
        internal Bitmap RenderTile(PointL location, Size size, int zoom, CancellationToken token)
        {
            long w = LineWidth;
            // The output is zoom times larger in each direction than the image area asked for.
            int width = size.Width * zoom, height = size.Height * zoom;
            var tile = new int[width * height];
            for (int ty = 0; ty < size.Height; ty++)
            {
                long y = location.Y + ty;
                // In both modes each block covers exactly W rows, so row y lies in block y / W.
                int[] block = BlockPixels(y / w, token);
                if (block == null)
                {
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }
                    // Rows past the data stay zero, which is transparent.
                    break;
                }
                // The offset of this row within the block's W x W pixels.
                long rowStart = y % w * w;
                // Columns beyond the line width stay transparent.
                for (int tx = 0; tx < size.Width && location.X + tx < w; tx++)
                {
                    int pixel = block[rowStart + location.X + tx];
                    for (int zy = 0; zy < zoom; zy++)
                    {
                        // Each image pixel fills a zoom x zoom square. For example, at zoom 2 the
                        // pixel at (3, 1) fills columns 6 and 7 of rows 2 and 3.
                        int at = (ty * zoom + zy) * width + tx * zoom;
                        for (int zx = 0; zx < zoom; zx++)
                        {
                            tile[at + zx] = pixel;
                        }
                    }
                }
            }
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
            Marshal.Copy(tile, 0, data.Scan0, tile.Length);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        protected override void OnImageTileRequested(object sender, ImageTileRequestArgs e)
        {
            // A tile the base class already supplies is kept; only missing tiles are rendered.
            base.OnImageTileRequested(sender, e);
            if (e.Image == null)
            {
                e.Image = RenderTile(e.Location, e.Size, e.ZoomFactor, e.CancellationToken);
            }
        }

        #endregion

        #region locations

        private LocationChangedEventArgs LocationArgs(long address, PointL pixel)
        {
            // The address is rounded down to the pixel's first byte so the value covers the whole
            // pixel. That value, 0 to 255, indexes ColorMap.
            int value = ValueAt(address / Density * Density);
            return new LocationChangedEventArgs(address, (int)Density, value, ColorMap[value], pixel);
        }

        private void RaiseCurrentLocationChanged()
        {
            if (m_FileStream == null || m_Length == 0)
            {
                return;
            }
            PointL pixel = GlobalCurrentLocation;
            // AddressOf gives the first byte of the pixel.
            long address = AddressOf(pixel);
            // Within the pixel of the current address (several bytes a pixel) that address stays.
            if (address / Density == m_CurrentAddress / Density)
            {
                address = m_CurrentAddress;
            }
            m_CurrentAddress = address;
            CurrentLocationChanged?.Invoke(this, LocationArgs(address, pixel));
        }

        protected override void OnCurrentLocationChanging(object sender, LocationChangingEventArgs e)
        {
            if (m_FileStream != null && m_Length > 0)
            {
                // The new location is given as the pixel scaled by ZoomFactor.
                if (e.GlobalLocation.X == long.MaxValue)
                {
                    // Ctrl+End asks for the end of the data.
                    e.NewLocation = PixelOf(m_Length - 1) * ZoomFactor;
                }
                else if (!m_Relayout)
                {
                    // A pixel past the end of the data goes to the nearest one with data.
                    PointL pixel = PixelOf(AddressOf(e.GlobalLocation));
                    // Only a location that is corrected gets a new value. The correction is the
                    // pixel relative to the view's first pixel, in zoomed units.
                    if (pixel != e.GlobalLocation)
                    {
                        e.NewLocation = (pixel - ViewPoint) * ZoomFactor;
                    }
                }
            }
            base.OnCurrentLocationChanging(sender, e);
        }

        protected override void OnCurrentLocationChanged(object sender, EventArgs e)
        {
            base.OnCurrentLocationChanged(sender, e);
            // While the code moves the location itself, PlaceCurrentAddress does the reporting.
            if (!m_Relayout)
            {
                RaiseCurrentLocationChanged();
            }
        }

        protected override void OnHotLocationChanged(object sender, EventArgs e)
        {
            base.OnHotLocationChanged(sender, e);
            // The hot location reports the first byte of the pixel under it.
            if (!m_Relayout && m_FileStream != null && m_Length > 0)
            {
                PointL pixel = GlobalHotLocation;
                HotLocationChanged?.Invoke(this, LocationArgs(AddressOf(pixel), pixel));
            }
        }

        /// <summary>
        /// Arrow keys stop at the end of the data.
        /// </summary>
        protected override void OnVerifyAddress(object sender, LocationChangingEventArgs e)
        {
            PointL g = e.GlobalLocation;
            // Rejects moves past the line width, below the last row, or onto a pixel without data;
            // a pixel has no data when mapping it to an address and back gives a different pixel.
            // Negative coordinates are left to the base class. For example, with 10 pixels in
            // linear mode, (12, 0) maps back to (9, 0) and is refused.
            if (m_FileStream != null && g.X >= 0 && g.Y >= 0 &&
                (g.X >= LineWidth || g.Y >= VirtualSize.Height || PixelOf(AddressOf(g)) != g))
            {
                e.NewLocation = e.OldLocation;
            }
            base.OnVerifyAddress(sender, e);
        }

        #endregion

        #region go to, save image

        public void ShowGoToDialog()
        {
            if (m_FileStream == null || m_Length == 0)
            {
                return;
            }
            AddressViewMode mode = HexViewer.Settings.Instance.VisualizerAddressViewMode;
            // Addresses are shown in decimal with group separators or in hex, as the settings
            // choose. The same mode parses the typed text.
            string format = mode == AddressViewMode.Decimal ? "###,##0" : "X";
            using (var dlg = new Form())
            {
                var label = new Label { Text = string.Format("Address (0 - {0}):", (m_Length - 1).ToString(format)), AutoSize = true, Location = new Point(10, 12) };
                var textBox = new TextBox { Text = m_CurrentAddress.ToString(format), Location = new Point(10, 36), Width = 300 };
                var ok = new Button { Text = "&OK", DialogResult = DialogResult.OK, Location = new Point(154, 70) };
                var cancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 70) };
                dlg.Text = "Go To";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = dlg.MaximizeBox = dlg.ShowInTaskbar = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(322, 105);
                dlg.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // The dialog reopens after each out-of-range address, until a valid one is entered
                // or the user cancels.
                while (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    long address = FormMain.ParseAddress(textBox.Text, mode);
                    if (address >= 0 && address < m_Length)
                    {
                        CurrentAddress = address;
                        return;
                    }
                    MessageBox.Show(dlg, "The address is outside the file.", dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Asks what to save (SaveImageDlg) and where, then writes the PNG.
        /// </summary>
        public async void SaveImage()
        {
            if (m_FileStream == null || m_Length == 0)
            {
                return;
            }
            // By default the whole image is saved at zoom 1.
            PointL first = PointL.Empty;
            SizeL size = VirtualSize;
            int zoom = 1;
            using (var dlg = new SaveImageDlg())
            {
                dlg.Columns = VirtualSize.Width;
                dlg.Rows = VirtualSize.Height;
                dlg.ShowDialog(this);
                switch (dlg.SaveDialogResult)
                {
                    case SaveImageDialogResult.Cancel:
                        return;
                    case SaveImageDialogResult.SaveVisiblePart:
                        zoom = ZoomFactor;
                        first = ViewPoint;
                        // Saves from ViewPoint as many image pixels as fit the picture box at the
                        // current zoom, at least 1, and no more than remain before the image's
                        // edge.
                        size = new SizeL(Math.Min(VirtualSize.Width - first.X, Math.Max(1, Controls["virtualPictureBox"].ClientSize.Width / zoom)),
                                         Math.Min(VirtualSize.Height - first.Y, Math.Max(1, Controls["virtualPictureBox"].ClientSize.Height / zoom)));
                        break;
                    case SaveImageDialogResult.SaveSection:
                        first = new PointL(0, (long)dlg.StartRow);
                        // Rows run from StartRow up to but not including EndRow, capped at the
                        // image height and at least one row. StartRow 10 and EndRow 20 give 10
                        // rows.
                        size = new SizeL(VirtualSize.Width, Math.Max(1, Math.Min((long)dlg.EndRow, VirtualSize.Height) - first.Y));
                        break;
                }
            }
            string fileName;
            // The suggested name comes from the file name, else the stream's file name, else
            // "image".
            using (var dlg = new SaveFileDialog { Filter = "PNG image (*.png)|*.png", DefaultExt = "png", FileName = Path.GetFileNameWithoutExtension(m_FileName ?? (m_FileStream as FileStream)?.Name ?? "image") + ".png" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                fileName = dlg.FileName;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // Any failure is logged and shown, and the cursor is restored either way.
                await SaveImage(fileName, first, size, zoom);
            }
            catch (Exception ex)
            {
                LogServices.Log.LogThis("Cannot save the image: " + ex.Message, LogServices.eloglevel.error);
                MessageBox.Show(this, "Cannot save the image.\n\n" + ex.Message, "Save Image", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Writes the part of the image at first, of size image pixels, zoomed, to fileName: drawn
        /// in strips, each saved as a PNG, which PNGImageMerge then joins.
        /// </summary>
        internal async Task<string> SaveImage(string fileName, PointL first, SizeL size, int zoom)
        {
            var strips = new List<string>();
            try
            {
                // Strips keep each rendered bitmap to at most 512 rows. For example, 1300 rows are
                // saved as strips of 512, 512 and 276 rows.
                for (long y = 0; y < size.Height; y += SavedStripRows)
                {
                    int rows = (int)Math.Min(SavedStripRows, size.Height - y);
                    // With no cancellation token, RenderTile never returns null here.
                    using (Bitmap strip = RenderTile(new PointL(first.X, first.Y + y), new Size((int)size.Width, rows), zoom, CancellationToken.None))
                    {
                        string stripName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
                        strips.Add(stripName);
                        strip.Save(stripName, ImageFormat.Png);
                    }
                }
                // The merge gets the total height in zoomed pixels, and its result is returned.
                return await PNGImageMerge.PNGImageMerge.MergeImages(strips, (int)(size.Height * zoom), fileName, new CancellationTokenSource());
            }
            finally
            {
                // Temporary strips are deleted even when saving fails; a strip that cannot be
                // deleted is skipped.
                foreach (string strip in strips)
                {
                    try
                    {
                        File.Delete(strip);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        #endregion
    }
}
