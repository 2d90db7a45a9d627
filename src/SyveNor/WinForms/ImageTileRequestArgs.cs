using System;
using System.Drawing;
using System.Threading;

namespace SyveNor.WinForms
{
    /// <summary>
    /// Asks for one tile of a VirtualImage: the tile's top-left image pixel and size (unzoomed),
    /// and the zoom; the handler puts the tile, already zoomed, in Image.
    /// </summary>
    public class ImageTileRequestArgs : EventArgs
    {
        public ImageTileRequestArgs(PointL location, Size size, int zoomFactor, CancellationToken cancellationToken)
        {
            Location = location;
            Size = size;
            ZoomFactor = zoomFactor;
            CancellationToken = cancellationToken;
        }

        public PointL Location { get; private set; }
        public Size Size { get; private set; }
        public int ZoomFactor { get; private set; }
        public CancellationToken CancellationToken { get; private set; }
        public Image Image { get; set; }
    }

    /// <summary>
    /// Tells that a tile is ready; Rectangle is where it shows, in client coordinates.
    /// </summary>
    public class ImageTileRequestCompletedArgs : EventArgs
    {
        public ImageTileRequestCompletedArgs(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        public Rectangle Rectangle { get; private set; }
    }
}
