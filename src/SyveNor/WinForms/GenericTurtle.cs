using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace SyveNor.WinForms
{
  public class GenericTurtle : IDisposable
  {
    /// <summary>
    /// Disposed only when the turtle created it from an Image; a Graphics passed in by the caller
    /// stays the caller's to dispose.
    /// </summary>
    private Graphics m_Graphics = null;
    private Image m_Image = null;
    private Pen m_Pen = null;

    private float m_X;
    private float m_Y;

    /// <summary>
    /// Heading in degrees. The setter keeps it in the open range (-360, 360) and keeps its sign, so
    /// -450 is stored as -90.
    /// </summary>
    private double m_Angle;
    public double Angle { get { return m_Angle; }
      set { m_Angle = value % 360; }
    }

    /// <summary>
    /// Holds snapshots only (position and heading). Pop on an empty stack throws
    /// InvalidOperationException.
    /// </summary>
    private Stack<GenericTurtle> m_Stack = new Stack<GenericTurtle>();

    // creating a turtle on specified graphics
    public GenericTurtle( Graphics graphics )
    {
      // start position and drawing properties
      m_Image = null;
      m_Graphics = graphics;
      m_X = 0.0f;
      m_Y = 0.0f;
      Angle = 0.0;
      m_Pen = new Pen( Brushes.Black );
    }

    // creating a turtle on specified graphics
    // using the Image object
    public GenericTurtle( Image image ) : this( System.Drawing.Graphics.FromImage( image ) )
    {
      m_Image = image;
    }

    // creating a turtle for the stack
    // we use this when we push turtle's state to the stack
    // and do not keep the whole turtle object
    private GenericTurtle( float x, float y, double angle, Color color )
    {
      m_X = x;
      m_Y = y;
      Angle = angle;
    }

    // setting or returing current turtle's color (pen color)
    public Color Color
    {
      get { return m_Pen.Color; }
      set { m_Pen.Color = value; }
    }

    // setting or returning turtle's current position
    public PointF Location
    {
      get { return new PointF( m_X, m_Y ); }
      set { m_X = value.X; m_Y = value.Y; }
    }

    // setting or returing turtle's current X coordinate
    public float X
    {
      get { return m_X; }
      set { m_X = value; }
    }

    // setting or returing turtle's current Y coordinate
    public float Y
    {
      get { return m_Y; }
      set { m_Y = value; }
    }

    // move the turtle forward in the direction of its current heading
    // optionally moving it down (penDown = true)
    public void Move( bool penDown, float distance )
    {
      float nextX;
      float nextY;

      int angle = (int)Angle;
      if( angle == 0 || angle == 360 || angle == -360 )
      {
        nextX = m_X;
        nextY = m_Y + distance;
      }
      else if( angle == 90 || angle == -270 )
      {
        nextX = m_X + distance;
        nextY = m_Y;
      }
      else if( angle == 180 || angle == -180 )
      {
        nextX = m_X;
        nextY = m_Y - distance;
      }
      else if( angle == 270 || angle == -90 )
      {
        nextX = m_X - distance;
        nextY = m_Y;
      }
      else
      {
        // The heading is in degrees, with the same directions as the cases above: 0 moves toward +Y, 90 toward +X.
        nextX = (float)(m_X + distance * Math.Sin( this.Angle * Math.PI / 180.0 ));
        nextY = (float)(m_Y + distance * Math.Cos( this.Angle * Math.PI / 180.0 ));
      }

      // The position advances whether or not the pen is down, so penDown false repositions without
      // drawing.
      if( penDown )
        m_Graphics.DrawLine( this.m_Pen, m_X, m_Y, nextX, nextY );

      m_X = nextX;
      m_Y = nextY;
    }

    // move the turtle forward the specified size in relative units.
    // this method uses the width and height properties
    // of specified size
    public void Move( bool penDown, Size distance )
    {
      float nextX = m_X + distance.Width;
      float nextY = m_Y + distance.Height;

      if( penDown )
        m_Graphics.DrawLine( this.m_Pen, m_X, m_Y, nextX, nextY );

      m_X = nextX;
      m_Y = nextY;
    }

    // move the turtle will move the specified number of pixels
    // dx - horizontal displacement (+ move to the right, - move to the left)
    // dy - vertical displacement (+ move down, - move to the top)
    // the turtle will stay on the same direction
    // optionally moving it down (penDown = true)
    public void Move( bool penDown, int dx, int dy )
    {
      Size distance = (new Size( dx, dy ));
      Move( penDown, distance );
    }

    // pushes turtle's state to the stack
    public void Push()
    {
      GenericTurtle turtleState = new GenericTurtle( this.X, Y, Angle, Color );
      m_Stack.Push( turtleState );
    }

    // pops turtle's state from the stack
    public void Pop()
    {
      GenericTurtle turtleState = m_Stack.Pop();
      this.X = turtleState.X;
      this.Y = turtleState.Y;
      this.Angle = turtleState.Angle;
    }

    public void Dispose()
    {
      // m_Image is set only by the Image constructor, so this tells us whether this turtle owns
      // the Graphics.
      if( m_Image != null )
        m_Graphics.Dispose();

      m_Pen.Dispose();
    }
  }
}
