using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor.WinForms
{
    /// <summary>
    /// An image too large to hold, cut into tiles. Tiles are asked for (ImageTileRequest) on a
    /// worker, one at a time, when a paint needs them, and kept, zoomed, up to a memory budget;
    /// ImageTileRequestCompleted (on the creating thread) tells where a new tile shows.
    /// </summary>
    public class VirtualImage
    {
        public event EventHandler<ImageTileRequestArgs> ImageTileRequest;
        public event EventHandler<ImageTileRequestCompletedArgs> ImageTileRequestCompleted;

        private const long TileMemoryBudget = 96L << 20;
        private static readonly Image Pending = new Bitmap(1, 1);

        private readonly object m_Lock = new object();
        private readonly Dictionary<(long, long), Image> m_Tiles = new Dictionary<(long, long), Image>();
        private readonly Dictionary<(long, long), long> m_LastUse = new Dictionary<(long, long), long>();
        private readonly LinkedList<(long, long)> m_Queue = new LinkedList<(long, long)>();
        private readonly SynchronizationContext m_Context;
        private CancellationTokenSource m_Cancellation = new CancellationTokenSource();
        private bool m_WorkerRunning;
        private bool m_ShutDown;
        private long m_UseCounter;
        private int m_Zoom;
        private PointL m_ViewPoint;
        private SizeL m_VirtualSize;
        private Size m_TileSize;

        public VirtualImage(SizeL virtualSize, Size tileSize, int zoom)
        {
            m_VirtualSize = virtualSize;
            m_TileSize = tileSize;
            m_Zoom = Math.Max(1, zoom);
            m_Context = SynchronizationContext.Current;
        }

        public Size TileSize
        {
            get { return m_TileSize; }
            set { m_TileSize = value; Clear(); }
        }

        public SizeL VirtualSize
        {
            get { return m_VirtualSize; }
            set { m_VirtualSize = value; Clear(); }
        }

        /// <summary>
        /// Drops every tile, and every request not yet served; the next paint asks again.
        /// </summary>
        public void Clear()
        {
            lock (m_Lock)
            {
                RenewCancellationToken();
                foreach (var tile in m_Tiles.Values)
                {
                    tile.Dispose();
                }
                m_Tiles.Clear();
                m_LastUse.Clear();
            }
        }

        /// <summary>
        /// Cancels the requests under way and forgets the queued ones.
        /// </summary>
        public void RenewCancellationToken()
        {
            lock (m_Lock)
            {
                m_Cancellation.Cancel();
                m_Cancellation = new CancellationTokenSource();
                m_Queue.Clear();
            }
        }

        public void ShutDown()
        {
            lock (m_Lock)
            {
                m_ShutDown = true;
            }
            Clear();
        }

        /// <summary>
        /// The tiles that cover clip (client pixels) with the view at viewPoint: [row, column],
        /// zoomed; position is the client point of the first tile. Tiles not made yet are asked
        /// for and stand as an empty image meanwhile.
        /// </summary>
        public Image[,] GetImageSection(PointL viewPoint, Rectangle clip, int zoom, out Point position)
        {
            position = Point.Empty;
            zoom = Math.Max(1, zoom);
            lock (m_Lock)
            {
                if (zoom != m_Zoom)
                {
                    m_Zoom = zoom;
                    foreach (var tile in m_Tiles.Values)
                    {
                        tile.Dispose();
                    }
                    m_Tiles.Clear();
                    m_LastUse.Clear();
                    m_Queue.Clear();
                }
                m_ViewPoint = viewPoint;
                long x0 = Math.Max(0, viewPoint.X + clip.Left / zoom);
                long y0 = Math.Max(0, viewPoint.Y + clip.Top / zoom);
                long x1 = Math.Min(m_VirtualSize.Width - 1, viewPoint.X + (clip.Right - 1) / zoom);
                long y1 = Math.Min(m_VirtualSize.Height - 1, viewPoint.Y + (clip.Bottom - 1) / zoom);
                if (clip.IsEmpty || x1 < x0 || y1 < y0 || m_TileSize.Width <= 0 || m_TileSize.Height <= 0)
                {
                    return new Image[0, 0];
                }
                long c0 = x0 / m_TileSize.Width, c1 = x1 / m_TileSize.Width;
                long r0 = y0 / m_TileSize.Height, r1 = y1 / m_TileSize.Height;
                position = new Point((int)((c0 * m_TileSize.Width - viewPoint.X) * zoom), (int)((r0 * m_TileSize.Height - viewPoint.Y) * zoom));
                var section = new Image[r1 - r0 + 1, c1 - c0 + 1];
                for (long r = r0; r <= r1; r++)
                {
                    for (long c = c0; c <= c1; c++)
                    {
                        Image tile;
                        if (m_Tiles.TryGetValue((r, c), out tile))
                        {
                            m_LastUse[(r, c)] = ++m_UseCounter;
                        }
                        else
                        {
                            tile = Pending;
                            Request((r, c));
                        }
                        section[r - r0, c - c0] = tile;
                    }
                }
                return section;
            }
        }

        private void Request((long, long) key)
        {
            if (m_ShutDown || m_Queue.Contains(key))
            {
                return;
            }
            m_Queue.AddLast(key);
            if (!m_WorkerRunning)
            {
                m_WorkerRunning = true;
                Task.Run(() => ServeRequests());
            }
        }

        private void ServeRequests()
        {
            while (true)
            {
                (long, long) key;
                int zoom;
                CancellationToken token;
                lock (m_Lock)
                {
                    if (m_Queue.Count == 0 || m_ShutDown)
                    {
                        m_WorkerRunning = false;
                        return;
                    }
                    key = m_Queue.First.Value;
                    m_Queue.RemoveFirst();
                    zoom = m_Zoom;
                    token = m_Cancellation.Token;
                }
                var e = new ImageTileRequestArgs(new PointL(key.Item2 * m_TileSize.Width, key.Item1 * m_TileSize.Height), m_TileSize, zoom, token);
                try
                {
                    ImageTileRequest?.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    LogServices.Log.LogThis("Visualizer tile failed: " + ex.Message, LogServices.eloglevel.error);
                }
                if (e.Image == null)
                {
                    continue;
                }
                Rectangle shown;
                lock (m_Lock)
                {
                    if (token.IsCancellationRequested || zoom != m_Zoom || m_ShutDown)
                    {
                        e.Image.Dispose();
                        continue;
                    }
                    m_Tiles[key] = e.Image;
                    m_LastUse[key] = ++m_UseCounter;
                    TrimTiles();
                    shown = new Rectangle((int)((e.Location.X - m_ViewPoint.X) * zoom), (int)((e.Location.Y - m_ViewPoint.Y) * zoom), m_TileSize.Width * zoom, m_TileSize.Height * zoom);
                    // Only the part right of and below the client origin: a paint whose clip
                    // reaches above or left of it asks for a wider one, again and again (Mono).
                    shown = Rectangle.Intersect(shown, new Rectangle(0, 0, int.MaxValue, int.MaxValue));
                }
                var completed = new ImageTileRequestCompletedArgs(shown);
                if (m_Context != null)
                {
                    m_Context.Post(_ => ImageTileRequestCompleted?.Invoke(this, completed), null);
                }
                else
                {
                    ImageTileRequestCompleted?.Invoke(this, completed);
                }
            }
        }

        /// <summary>
        /// Drops the tiles used longest ago while the kept ones pass the memory budget.
        /// </summary>
        private void TrimTiles()
        {
            long tileBytes = 4L * m_TileSize.Width * m_TileSize.Height * m_Zoom * m_Zoom;
            while (m_Tiles.Count > 1 && m_Tiles.Count * tileBytes > TileMemoryBudget)
            {
                var oldest = (0L, 0L);
                long oldestUse = long.MaxValue;
                foreach (var use in m_LastUse)
                {
                    if (use.Value < oldestUse)
                    {
                        oldest = use.Key;
                        oldestUse = use.Value;
                    }
                }
                // Not disposed here: a paint on the UI thread may be drawing it.
                m_Tiles.Remove(oldest);
                m_LastUse.Remove(oldest);
            }
        }
    }
}
