/*
 * Draws a branching tree with a GenericTurtle that starts at the bottom centre with heading 180,
 * moving toward smaller Y, up the image. DrawA recurses to the depth passed as dimension.
 */
using System.Drawing;
using System.Drawing.Imaging;

// Creation of a tree fractal using the generic turtle
namespace SyveNor.WinForms
{
  public class tree
  {
    // the depth of recursive calls
    int m_order;
    float m_lineLength;

    GenericTurtle m_turtle = null;

    public void DrawTree( int dimension, Image bitmap, float lineLength )
    {
      int order = dimension;
      m_order = order;
      m_lineLength = lineLength;

      m_turtle = new GenericTurtle( bitmap );

      m_turtle.Color = Color.Blue;
      m_turtle.X = bitmap.Width / 2;
      m_turtle.Y = bitmap.Height;
      m_turtle.Angle = 180;

      DrawA( m_turtle, 0 );
    }

    private void DrawA( GenericTurtle turtle, int level )
    {
      if( level == m_order )
        return;

      turtle.Move( true, m_lineLength * 2 );

      DrawA( turtle, level + 1 );

      // Two Push/Pop pairs keep the turtle's stack balanced. Each call ends with its starting
      // heading: the first Pop restores the heading h-22.5, the next +22.5 gives h, and the second
      // Pop returns to h.
      turtle.Angle -= 22.5;
      turtle.Push();

      turtle.Angle -= 22.5;
      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle += 22.5;

      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle += 22.5;

      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Pop();

      turtle.Angle += 22.5;
      turtle.Push();

      turtle.Angle += 22.5;
      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle -= 22.5;

      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Angle -= 22.5;
      turtle.Move( true, m_lineLength );

      DrawA( turtle, level + 1 );

      turtle.Pop();
    }
  }
}
