/*
 * Draws a Hilbert curve as connected line segments on an Image. DrawHilbert wraps the image in a
 * GenericTurtle at (0,0) with heading 0, and DrawA and DrawB turn it by 90 degrees and move it
 * lineLength per step. The static xy2d, d2xy and rot do no drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

// Creation of Hilber's fractal using pixel buffer
namespace SyveNor.WinForms
{
  public class HilbertWithGenericTurtle
  {
    GenericTurtle m_turtle = null;

    // the depth of recursive calls - how smooth is the Hilbert curve
    int m_order;
    int m_MaxNoPoint;
    float m_lineLength;

    // see https://en.wikipedia.org/wiki/Hilbert_curve not really optimized up to "Further progress" 
    static int xy2d( int n, int x, int y )
    {
      int rx, ry, s;
      int d = 0;
      for( s = n >> 1; s > 0; s >>= 1 )
      {
        rx = (x & s) > 0 ? 1 : 0;
        ry = (y & s) > 0 ? 1 : 0;
        // Here the quadrant number uses x and y the other way round: for n = 2, (0,1) gives 1 and
        // (1,0) gives 3.
        d += s * s * ((3 * rx) ^ ry);
        rot( s, ref x, ref y, rx, ry );
      }
      return d;
    }

    static void d2xy( int n, int d, ref int x, ref int y )
    {
      int rx, ry, s, t = d;
      x = y = 0;
      for( s = 1; s < n; s <<= 1 )
      {
        rx = 1 & (t >> 1);
        ry = 1 & (t ^ rx);
        rot( s, ref x, ref y, rx, ry );
        x += s * rx;
        y += s * ry;
        t >>= 2;
      }
    }

    private static void rot( int n, ref int x, ref int y, int rx, int ry )
    {
      // rotate/flip a quadrant appropriately
      if( ry == 0 )
      {
        if( rx == 1 )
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

    public void DrawHilbert( int dimension, Image bitmap, float lineLength, byte[] data, Color[] colorMap )
    {
      m_MaxNoPoint = data.Length;
      int order = (int)Math.Log( dimension, 2 );
      m_order = order;
      m_lineLength = lineLength;

      m_turtle = new GenericTurtle( bitmap );

      m_turtle.Color = Color.Blue;

      DrawA( m_turtle, 0 );
    }

    /// <summary>
    /// Headings stay at multiples of 90 within -270..270 because Angle keeps the remainder mod 360.
    /// Each Move therefore hits GenericTurtle's exact axis cases. At order 1 the pen runs from
    /// (0,0) to (L,0), (L,L) and (0,L).
    /// </summary>
    private void DrawA( GenericTurtle turtle, int level )
    {
      if( level == m_order )
        return;

      turtle.Angle += 90;

      DrawB( turtle, level + 1 );

      turtle.Move( true, m_lineLength );

      turtle.Angle -= 90;
      
      DrawA( turtle, level + 1 );

      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle -= 90;

      turtle.Move( true, m_lineLength );

      DrawB( turtle, level + 1 );

      turtle.Angle += 90;
    }

    private void DrawB( GenericTurtle turtle , int level )
    {
      if( level == m_order )
        return;

      turtle.Angle -= 90;

      DrawA( turtle, level + 1 );

      turtle.Move( true, m_lineLength );

      turtle.Angle += 90;

      DrawB( turtle, level + 1 );

      turtle.Move( true, m_lineLength );

      DrawB( turtle, level + 1 );

      turtle.Angle += 90;

      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle -= 90;
    }
  }
}
