/*
 * Renders a byte array as a square bitmap, either row by row or along a Hilbert curve. The bitmap
 * is locked, its pixels are copied into a managed buffer, colors from the color map are written
 * there, and the buffer is copied back before unlocking. For the curve, the mutually recursive
 * DrawA and DrawB steer a TurtleHilbert over that shared buffer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

// Creation of Hilber's fractal using pixel buffer
namespace SyveNor.WinForms
{
  public class Hilbert
  {
    TurtleHilbert m_turtle = null;

    // the depth of recursive calls - how smooth is the Hilbert curve
    int m_order;
    BitmapData m_bitmapData;

    // see https://en.wikipedia.org/wiki/Hilbert_curve not really optimized up to "Further progress" 
    static int xy2d( int n, int x, int y )
    {
      int rx, ry, s;
      int d = 0;
      // Bits are walked from s = n/2 down. Each level adds s*s times the quadrant number, with
      // (rx,ry) = (0,0),(1,0),(1,1),(0,1) giving 0,1,2,3, and then rotates the point into that
      // quadrant's frame. For n = 2, (1,0) gives 1 and (0,1) gives 3, the same order DrawHilbert's
      // turtle visits a 2x2 grid.
      for( s = n >> 1; s > 0; s >>= 1 )
      {
        rx = (x & s) > 0 ? 1 : 0;
        ry = (y & s) > 0 ? 1 : 0;
        d += s * s * ((3 * ry) ^ rx);
        rot( s, ref x, ref y, rx, ry );
      }
      return d;
    }

    /// <summary>
    /// Inverse of xy2d, consuming two bits of d per level from s = 1 upward. For n = 2 and d = 3:
    /// ry = 1 and rx = 0, so the point is flipped, swapped and then shifted to (0,1).
    /// </summary>
    public static void d2xy( int n, int d, ref int x, ref int y )
    {
      int rx, ry, s, t = d;
      x = y = 0;
      for( s = 1; s < n; s <<= 1 )
      {
        ry = 1 & (t >> 1);
        rx = 1 & (t ^ ry);
        rot( s, ref x, ref y, rx, ry );
        x += s * rx;
        y += s * ry;
        t >>= 2;
      }
    }

    // x goes from 0 to n-1, y goes from 0 to n-1, data length can be less than n * n
    public static int xy2d( int n, int x, int y, int dataLength )
    {
      int d = xy2d( n, x, y );
      if( d < dataLength )
        return d;

      // When the index lies past the end of data, this searches first by lowering y, then by
      // lowering x, and returns the first index inside data, or 0.
      while( y >= 0 )
      {
        y--;
        d = xy2d( n, x, y );
        if( d < dataLength )
          return d;
      }

      while( x >= 0 )
      {
        x--;
        d = xy2d( n, x, y );
        if( d < dataLength )
          return d;
      }

      return 0;
    }

    /// <summary>
    /// Only quadrants with rx = 0 change: ry = 1 mirrors the point within the n-by-n block, and x
    /// and y are then swapped so the sub-curve keeps its parent's orientation.
    /// </summary>
    private static void rot( int n, ref int x, ref int y, int rx, int ry )
    {
      // rotate/flip a quadrant appropriately
      if( rx == 0 )
      {
        if( ry == 1 )
        {
          x = (n - 1) - x;
          y = (n - 1) - y;
        }

        // Swap x and y
        int t = x;
        x = y;
        y = t;
      }
    }

    // for data.Length less than dimension * dimension
    public Bitmap DrawLinear( int dimension, byte[] data, Color[] colorMap )
    {
      Bitmap bm = new Bitmap( dimension, dimension, PixelFormat.Format32bppPArgb );
      Rectangle rect = new Rectangle( 0, 0, bm.Width, bm.Height );
      m_bitmapData = bm.LockBits( rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb );
      IntPtr scan0 = m_bitmapData.Scan0;
      int count = m_bitmapData.Stride * m_bitmapData.Height;
      byte[] bitmapData = new byte[count];

      Marshal.Copy( scan0, bitmapData, 0, count );

      // Pixel i goes to byte i*4, filling rows from the top left; data.Length must not exceed
      // dimension*dimension, and each byte must index into colorMap.
      for( int i = 0; i < data.Length; i++ )
      {
        Color col = colorMap[data[i]];
        int position = i * 4;
        bitmapData[position] = col.B;
        bitmapData[position + 1] = col.G;
        bitmapData[position + 2] = col.R;
        bitmapData[position + 3] = 255;
      }

      Marshal.Copy( bitmapData, 0, scan0, count );
      bm.UnlockBits( m_bitmapData );
      return bm;
    }

    public Bitmap DrawHilbert( int dimension, byte[] data, Color[] colorMap )
    {
      int order = (int)Math.Log( dimension, 2 );
      Bitmap bm = new Bitmap( dimension, dimension, PixelFormat.Format32bppPArgb );
      m_order = order;

      // lock the bitmap for unsafe writing            
      Rectangle rect = new Rectangle( 0, 0, bm.Width, bm.Height );
      m_bitmapData = bm.LockBits( rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb );
      IntPtr scan0 = m_bitmapData.Scan0;
      int count = m_bitmapData.Stride * m_bitmapData.Height;
      byte[] bitmapData = new byte[count];

      Marshal.Copy( scan0, bitmapData, 0, count );

      // create the turtle
      m_turtle = new TurtleHilbert( bm.Size, bitmapData, data, colorMap );

      // draw the first point
      m_turtle.DrawPoint();
      // DrawA draws only after each Step, so the start cell is drawn just above. At order k it
      // makes 4^k - 1 steps (S(k) = 4*S(k-1) + 3), giving 4^k points.
      DrawA( m_turtle, 0 );

      // copy data to bitmap image
      Marshal.Copy( bitmapData, 0, scan0, count );
      bm.UnlockBits( m_bitmapData );

      return bm;
    }

    /// <summary>
    /// The turns (left, right, right, left) and the nested calls cancel, so the heading ends as it
    /// began. At order 1 from (0,0) facing Down, the turtle visits (1,0), (1,1) and (0,1).
    /// </summary>
    private void DrawA( TurtleHilbert turtle, int level )
    {
      if( level == m_order )
        return;

      turtle.TurnLeft();

      DrawB( turtle, level + 1 );

      turtle.Step();
      turtle.DrawPoint();

      turtle.TurnRight();

      DrawA( turtle, level + 1 );

      turtle.Step();
      turtle.DrawPoint();

      DrawA( turtle, level + 1 );

      turtle.TurnRight();

      turtle.Step();
      turtle.DrawPoint();

      DrawB( turtle, level + 1 );

      turtle.TurnLeft();
    }

    private void DrawB( TurtleHilbert turtle, int level )
    {
      if( level == m_order )
        return;

      turtle.TurnRight();

      DrawA( turtle, level + 1 );

      turtle.Step();
      turtle.DrawPoint();

      turtle.TurnLeft();

      DrawB( turtle, level + 1 );

      turtle.Step();
      turtle.DrawPoint();

      DrawB( turtle, level + 1 );

      turtle.TurnLeft();

      turtle.Step();
      turtle.DrawPoint();

      DrawA( turtle, level + 1 );

      turtle.TurnRight();
    }
  }
}
