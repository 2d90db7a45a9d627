/*
 * Moves a point one cell at a time across a grid and colors each cell it lands on. Turns rotate a
 * four-way heading, Step shifts the position by one, and DrawPoint colors the current cell from
 * the next data byte. The turtle starts at (0,0) facing Down, and a running counter ties the nth
 * drawn point to data[n]. Pixels go through Bitmap.SetPixel, or straight into a byte buffer when
 * one is given.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SyveNor.WinForms
{
  public enum HilbertDirection
  {
    Down = 0,
    Left = 1,
    Top = 2,
    Right = 3
  }

  public class TurtleHilbert
  {
    Point m_Position;
    Bitmap m_Bitmap;
    byte[] m_Data = null;
    Color[] m_ColorMap = null;
    byte[] m_BitmapData;
    Size m_bitmapSize;

    int m_pointGlobal;

    // positions in XY coordinate system
    private Point Position { get { return m_Position; } set { m_Position = value; } }

    // current direction for turtle drawing in Hilber's curve drawing
    private HilbertDirection Direction { get; set; }

    // some positions may be saved
    private Stack<Turtle> SavedPositions { get; set; }

    // the original method using bitmap buffer
    public TurtleHilbert( Bitmap bm, byte[] data, Color[] colorMap )
    {
      m_Bitmap = bm;
      m_BitmapData = null;
      m_Data = data;
      m_ColorMap = colorMap;
      Position = Point.Empty;
      Direction = HilbertDirection.Down;
      SavedPositions = new Stack<Turtle>();
    }

    // the new method using byte array buffer for bitmap image
    public TurtleHilbert( Size bitmapSize, byte[] bitmapData, byte[] data, Color[] colorMap )
    {
      m_bitmapSize = bitmapSize;
      m_Bitmap = null;
      m_BitmapData = bitmapData;
      m_Data = data;
      m_ColorMap = colorMap;
      Position = Point.Empty;
      Direction = HilbertDirection.Down;
      SavedPositions = new Stack<Turtle>();
    }

    /// <summary>
    /// The cycle runs Down, Right, Top, Left and back to Down; TurnRight runs in reverse, so a left
    /// then a right restores the heading.
    /// </summary>
    public void TurnLeft()
    {
      switch( this.Direction )
      {
        case HilbertDirection.Down:
          this.Direction = HilbertDirection.Right;
          break;
        case HilbertDirection.Right:
          this.Direction = HilbertDirection.Top;
          break;
        case HilbertDirection.Top:
          this.Direction = HilbertDirection.Left;
          break;
        case HilbertDirection.Left:
          this.Direction = HilbertDirection.Down;
          break;
      }
    }

    public void TurnRight()
    {
      switch( this.Direction )
      {
        case HilbertDirection.Down:
          this.Direction = HilbertDirection.Left;
          break;
        case HilbertDirection.Right:
          this.Direction = HilbertDirection.Down;
          break;
        case HilbertDirection.Top:
          this.Direction = HilbertDirection.Right;
          break;
        case HilbertDirection.Left:
          this.Direction = HilbertDirection.Top;
          break;
      }
    }

    /// <summary>
    /// Down adds 1 to Y because image rows grow downward. Callers must keep the position inside the
    /// image.
    /// </summary>
    public void Step()
    {
      switch( Direction )
      {
        case HilbertDirection.Down:
          this.m_Position.Y++;
          break;
        case HilbertDirection.Left:
          this.m_Position.X--;
          break;
        case HilbertDirection.Right:
          this.m_Position.X++;
          break;
        case HilbertDirection.Top:
          this.m_Position.Y--;
          break;
      }
    }

    public void DrawPoint()
    {
      // Once every data byte is drawn, further calls draw nothing, so cells past the end of data
      // keep their earlier content.
      if( m_pointGlobal >= m_Data.Length )
        return;

      Color col = m_ColorMap[m_Data[m_pointGlobal] % 256];

      if( m_BitmapData != null )
      {
        // Assumes 4 bytes per pixel in rows exactly width*4 long. For example, (3,2) in a 16-wide
        // image starts at byte (2*16+3)*4 = 140, written as B, G, R, A.
        int position = (this.m_Position.Y * this.m_bitmapSize.Width + this.m_Position.X) * 4;
        m_BitmapData[position] = col.B;
        m_BitmapData[position + 1] = col.G;
        m_BitmapData[position + 2] = col.R;
        m_BitmapData[position + 3] = 255;
      }
      else
        m_Bitmap.SetPixel( this.m_Position.X, this.m_Position.Y, col );

      m_pointGlobal++;
    }
  }
}
