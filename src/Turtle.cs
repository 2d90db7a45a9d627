using System;
using System.Linq;
using System.Drawing;

/// <summary>
/// The origin is the canvas centre with Y pointing up. Angles are in radians.
/// </summary>
public class Turtle {
	private Graphics g;
	private Bitmap canvas;
	private Pen p;
	private bool fancy;
	private int w;
	private int h;
	private float x,
				y,
				angle;

	/////////////////////*CONSTRUCTORS*////////////////////////////

	public Turtle(Size canvasSize) : this(canvasSize, Color.Black, true, 1.0f, 0, 0, 0) {
	}

	public Turtle(Size canvasSize, Color color, bool fancyColors, float size, float startX,
					float startY, float startAngle) {
		fancy = fancyColors;
		w = canvasSize.Width;
		h = canvasSize.Height;
		// The canvas and Graphics are created here and returned from createPath. The same Bitmap
		// instance is returned on every call.
		canvas = new Bitmap(w, h);
		g = Graphics.FromImage(canvas);
		p = new Pen(color, size);
		x = startX;
		y = startY;
		angle = startAngle;
	}

	/////////////////////*2D PATH FUNCTIONS*////////////////////////////

	public Bitmap createPath(String s) {
		return null;
	}

	public Bitmap createPath(float distance, float angle, float distanceChange,
					  float angleChange, uint iterations) {
		// Each call wipes earlier drawing.
		g.Clear(Color.White);
		// If iterations is 0, the method returns a blank white canvas.
		for (uint i = 0; i != iterations; i++) {
			move(distance);
			// The angle argument is in degrees and shadows the field. The field is turned by it
			// after each segment.
			turnD(angle);
			distance += distanceChange;
			angle += angleChange;
		}
		return canvas;
	}

	/////////////////////*TURTLE ACTION FUNCTIONS*////////////////////////////

	private void move(float distance) {
		float newX = x + distance * (float)Math.Cos(angle);
		float newY = y + distance * (float)Math.Sin(angle);
		if (fancy)
			p.Color = HSLtoRGB(properAngle(angle), 1, 1);
		g.DrawLine(p, toCanvasCoordinates(x, y), toCanvasCoordinates(newX, newY));
		x = newX;
		y = newY;
	}

	private void invisibleMove(float distance) {
		x += distance * (float)Math.Cos(angle);
		y += distance * (float)Math.Sin(angle);
	}

	/////////////////////*VECTOR UTILITIES FUNCTIONS*////////////////////////////

	//going through some of the functions I realized that they didn't exactly simmilar to the actual widths/heights
	//of the Winform canvases/bitmaps since glib.js doesn't count 0 in the width and height of their canvases
	//(i.e. if a canvas was 500x500, [0,500],[0,500] is considered the range, rather than [0,499], [0,499] (which
	//is the actual range in Winform).  In order to map values in glib.js to the values used by Windows Form, we
	//need a separate function.  This will map the values.
	private Point toCanvasCoordinates(float x, float y) {
		// w/2 and h/2 use integer division. With w = h = 500, the point (0,0) maps to pixel
		// (250,250) and y = 100 maps to row 150.
		return new Point((int)Math.Round(x + w/2), (int)Math.Round(h/2 - y));
	}

	/////////////////////*TURTLE ACTION FUNCTIONS*////////////////////////////

	private void turnD(float degrees) {
		turn(((float)Math.PI * degrees) / 180.0f);
	}

	private void turn(float radians) {
		angle += radians;
	}

	/////////////////////*BASIC UTILITIES FUNCTIONS*////////////////////////////

	//maps values into a new range
	private float newRange(float val, float oMin, float oMax, float nMin, float nMax) {
		return (nMax - nMin) * (val - oMin) / (oMax - oMin) + nMin;
	}

	//maps angle [0,2pi] (also adjusts negative angles)
	private double properAngle(double angle) {
		// The % operator keeps the sign of angle, so negative results are shifted up. For example,
		// -pi/2 becomes 3pi/2.
		angle %= (Math.PI * 2);
		if (angle < 0)
			angle += (Math.PI * 2);
		return angle;
	}

	/////////////////////*COLOR SUPPORT FUNCTIONS*////////////////////////////
	//converts hue to rgb (based of some c codes I found online)
	private Color HSLtoRGB(double h, double s, double v) {
		double r = 0, g = 0, b = 0;
		h = h / (2 * Math.PI);//map values from [0,2pi] to [0,1]
		if (s == 0) {//if saturation == 0:
			b = g = r = v;
		} else {
			// A full turn equals zero hue, which keeps index within 0 to 5.
			if (h == 1)
				h = 0;
			double hue = Math.Floor(h * 6);
			int index = (int)hue;
			double f = h * 6 - hue;
			double p = v * (1 - s);
			double q = v * (1 - s * f);
			double t = v * (1 - s * (1 - f));
			switch (index) {
				case 0:
					r = v;
					g = t;
					b = p;
					break;
				case 1:
					r = q;
					g = v;
					b = p;
					break;
				case 2:
					r = p;
					g = v;
					b = t;
					break;
				case 3:
					r = p;
					g = q;
					b = v;
					break;
				case 4:
					r = t;
					g = p;
					b = v;
					break;
				case 5:
					r = v;
					g = p;
					b = q;
					break;
			}
		}
		// bound the values between [0,255]
		int iR = (int)(256 * r);
		int iG = (int)(256 * g);
		int iB = (int)(256 * b);
		if (iR > 255)
			iR = 255;
		if (iG > 255)
			iG = 255;
		if (iB > 255)
			iB = 255;
		if (iR < 0)
			iR = 0;
		if (iG < 0)
			iG = 0;
		if (iB < 0)
			iB = 0;
		return Color.FromArgb(iR, iG, iB);
	}
	//gets

	public float X {
		get { return x; }
	}

	public float Y {
		get { return y; }
	}

	public float Angle {
		get { return angle; }
	}
}
