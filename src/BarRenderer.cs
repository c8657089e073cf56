/*
 * Draws an exercise's steps as a horizontal bar of colored segments on a texture, one segment per
 * step, each sized by its share of the exercise's total duration. It can also grow that bar piece
 * by piece as progress arrives. All drawing goes through BresenhamLine, which paints only pixels
 * that are not fully opaque, so whatever is drawn first in a column stays. clearTexture resets
 * pixels to a transparent color before a full draw and before a fresh progressive run. The same
 * file holds small geometry helpers: Line, Triangle, a barycentric point-in-triangle test and an
 * even-odd point-in-polygon test.
 */
using System;
using UnityEngine;

public class BarRenderer
{
	/// <summary>
	/// Transparent white; BresenhamLine paints any pixel whose alpha is not exactly 1, so a texture
	/// cleared to this color is fully drawable again.
	/// </summary>
	static Color CLEAR_COLOR = new Color(1f, 1f, 1f, 0f);

	private Texture2D texture_;
	private int thickness_;
	private AppSkin skin_;
	private float scaleFactor_;
	private Color clearColor_;
	/// <summary>
	/// Fraction of the bar already drawn by the progressive render; 0 means start over, and the
	/// next render then clears the texture first.
	/// </summary>
	private float percentageComplete_;

	private WorkoutExercise exercise_;

	/// <summary>
	/// draw and clearTexture do nothing until a texture is assigned; thickness defaults to 2
	/// pixels.
	/// </summary>
	public BarRenderer()
	{
		thickness_ = 2;
		clearColor_ = CLEAR_COLOR;
		scaleFactor_ = 1f;
	}

	public BarRenderer(int textureDim, int thickness)
	{
		thickness_ = thickness;
		clearColor_ = CLEAR_COLOR;
		scaleFactor_ = 1f;
		texture_ = new Texture2D(textureDim, textureDim);
	}

	public BarRenderer(Texture2D texture, int thickness)
	{
		texture_ = texture;
		thickness_ = thickness;
		scaleFactor_ = 1f;
		clearColor_ = CLEAR_COLOR;
	}

	/// <summary>
	/// Fraction of the texture width the full bar spans in draw; values below 1 center the bar.
	/// </summary>
	public float scaleFactor { get { return scaleFactor_; } set { scaleFactor_ = value; } }

	public AppSkin skin { get { return skin_; } set { skin_ = value; } }

	public Color clearColor { get { return clearColor_; } set { clearColor_ = value; } }

	public Texture2D texture { get { return texture_; } set { texture_ = value; } }

	public int thickness { get { return thickness_; } set { thickness_ = value; } }

	public WorkoutExercise exercise { get { return exercise_; } set { exercise_ = value; } }

	/// <summary>
	/// Resets progress so the next progressive render starts on a cleared texture; a null exercise
	/// leaves everything as it was.
	/// </summary>
	public void updateWithExcercise(WorkoutExercise exercise)
	{
		if (exercise != null)
		{
			percentageComplete_ = 0f;

			exercise_ = exercise;
		}
	}

	/// <summary>
	/// Extends the bar from the last drawn fraction to the new one in the color of the step whose
	/// guid matches; a guid matching no step draws nothing and leaves progress unchanged.
	/// </summary>
	public void render(System.Guid guid, float percentage, Color color)
	{
		// The incoming fraction is negated before use, so callers pass it negative: with width
		// 256, a previous 0.25 and an argument of -0.5, the segment runs from x 64 to x 128.
		percentage = -1f * percentage;

		if (percentageComplete_ == 0f)
		{
			clearTexture();
		}

		foreach (WorkoutStep step in exercise_.steps)
		{
			if (step.guid.Equals(guid))
			{
				Line l = new Line();
				// The line sits on row thickness_, so the span of thickness_ rows painted around
				// it starts no lower than row 0.
				l.a.y = thickness_;
				l.b.y = thickness_;
				l.a.x = Mathf.RoundToInt(percentageComplete_ * texture_.width);
				l.b.x = Mathf.RoundToInt((percentage * texture_.width));


				BresenhamLine.drawLineOnTexture(texture_, l, Helper.colorForActivity(skin_, step), thickness_);

				texture_.Apply();

				// Kept positive so the next call starts where this segment ended.
				percentageComplete_ = percentage;
				break;
			}
		}
	}

	public void render()
	{
		draw();
	}

	/// <summary>
	/// Overwrites every pixel with clearColor_ and uploads the result; does nothing without a
	/// texture.
	/// </summary>
	public void clearTexture()
	{
		if (texture_ != null)
		{
			Color[] pixels = new Color[texture_.width * texture_.height];

			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = clearColor_;
			}
			texture_.SetPixels(pixels);
			texture_.Apply();
		}
	}

	private void draw()
	{

		if (exercise_ != null && texture_ != null)
		{
			clearTexture();

			// d is the bar length in pixels and ox the left offset that centers it; width 200 and
			// scale 0.5 give d 100 and ox 50.
			int d = Mathf.RoundToInt(texture_.width * scaleFactor_);
			float ox = scaleFactor_ < 1f ? Mathf.RoundToInt((texture_.width - d) / 2) : 0f;

			Line l = new Line();
			l.a.y = thickness_;
			l.b.y = thickness_;
			l.a.x = (int)ox;

			float total = exercise_.duration();

			float accum = 0;

			// Each segment ends at its step's cumulative share of the total, and the next starts
			// where it ended; steps of 4, 2 and 2 in that bar end at x 100, 125 and 150.
			foreach (WorkoutStep step in exercise_.steps)
			{
				accum += step.duration;
				
				float perc = accum / total;
				
				l.b.x = Mathf.RoundToInt(perc * d) + (int)ox;
				
				Color color = Helper.colorForActivity(skin_, step);
				// Alpha is forced to 1, so drawn pixels become opaque and are not repainted; the
				// column shared by two segments keeps the earlier step's color.
				color.a = 1f;
				
				BresenhamLine.drawLineOnTexture(texture_, l, color, thickness_);

				l.a.x = l.b.x;
			}
			texture_.Apply();
		}
	}

}

/// <summary>
/// Endpoints in pixel coordinates; only x and y are read, and they are truncated to int when drawn.
/// </summary>
public class Line
{
	public Vector2 a;
	public Vector2 b;
}

public class Triangle
{
	public Vector2 a;
	public Vector2 b;
	public Vector2 c;
}

/// <summary>
/// Barycentric weights filled in by uvwFromPoint: u for the first vertex, v for the second and w
/// for the third.
/// </summary>
public class BarycentricUVW
{
	public float u;
	public float v;
	public float w;
}

public static class Barycentric
{
	/// <summary>
	/// Heron's formula gives the area from three side lengths; sides 3, 4 and 5 give s 6 and area
	/// sqrt(6*3*2*1) = 6.
	/// </summary>
	public static float triarea(float a, float b, float c)
	{
		float s = (a + b + c) / 2f;

		return (float)Math.Sqrt(s * (s - a) * (s - b) * (s - c));
	}

	public static float dist(float x0, float y0, float x1, float y1)
	{
		float dx = (x1 - x0);
		float dy = (y1 - y0);

		return (float)Math.Sqrt(dx * dx + dy * dy);
	}

	/// <summary>
	/// Computes the weights from the edge lengths and from the point's distances to each vertex;
	/// collinear vertices give a total area of 0, so the weights only make sense for a triangle
	/// with area.
	/// </summary>
	public static void uvwFromPoint(float x0, float y0, float x1, float y1,
									float x2, float y2, float vx, float vy, BarycentricUVW uvw)
	{
		float a = dist(x0, y0, x1, y1);
		float b = dist(x1, y1, x2, y2);
		float c = dist(x2, y2, x0, y0);

		float total = triarea(a, b, c);

		float n = dist(x0, y0, vx, vy);
		float o = dist(x1, y1, vx, vy);
		float p = dist(x2, y2, vx, vy);


		// Each weight is a sub-triangle's area over the whole, negative when the point lies beyond
		// that sub-triangle's edge of the whole.
		uvw.u = triarea(b, o, p) / total * side(x1, y1, x2, y2, x0, y0, vx, vy);
		uvw.v = triarea(c, n, p) / total * side(x2, y2, x0, y0, x1, y1, vx, vy);
		uvw.w = triarea(a, n, o) / total * side(x0, y0, x1, y1, x2, y2, vx, vy);
	}

	/// <summary>
	/// 1 when (vx, vy) lies on the same side of the line through (x0, y0) and (x1, y1) as (px, py),
	/// or on the line; else -1.
	/// </summary>
	public static float side(float x0, float y0, float x1, float y1, float px, float py, float vx, float vy)
	{
		float dx = x1 - x0;
		float dy = y1 - y0;

		// Compares the signs of the two cross products of the edge direction with each point's
		// offset; for the line from (0,0) to (1,0), p (0,1) and v (0,-1) give 1 * -1 < 0, hence
		// -1.
		return (dx * (py - y0) - dy * (px - x0)) * (dx * (vy - y0) - dy * (vx - x0)) < 0f ? -1f : 1f;
	}

	/// <summary>
	/// Inside means every weight lies in [0, 1), so a point exactly on a vertex gets weight 1 there
	/// and counts as outside; uvw is filled even when false is returned.
	/// </summary>
	public static bool isPointInTriangle(float x0, float y0, float x1, float y1,
										 float x2, float y2, float vx, float vy, BarycentricUVW uvw)
	{
		uvwFromPoint(x0, y0, x1, y1, x2, y2, vx, vy, uvw);

		if (uvw.u < 0f || uvw.u >= 1f)
			return false;

		if (uvw.v < 0f || uvw.v >= 1f)
			return false;

		if (uvw.w < 0f || uvw.w >= 1f)
			return false;

		return true;
	}

	/// <summary>
	/// Even-odd ray test: counts polygon edges crossed by the horizontal line through y to the left
	/// of x, and an odd count means inside; j starts at the last vertex so the closing edge is
	/// included.
	/// </summary>
	public static bool pointInPolygon(int polySides, float[] polyX, float[] polyY, float x, float y)
	{
		int i, j = polySides - 1;
		bool oddNodes = false;

		for (i = 0; i < polySides; i++)
		{
			// One endpoint must be strictly below y and the other at or above it, so polyY[j] -
			// polyY[i] is never 0 in the division and a vertex lying exactly on y is counted once.
			if (polyY[i] < y && polyY[j] >= y ||
					polyY[j] < y && polyY[i] >= y)
			{
				if (polyX[i] + (y - polyY[i]) / (polyY[j] - polyY[i])
						* (polyX[j] - polyX[i]) < x)
				{
					oddNodes = !oddNodes;
				}
			}
			j = i;
		}
		return oddNodes;
	}

	public static void test(float vx, float vy)
	{
		BarycentricUVW uvw = new BarycentricUVW();

		bool isIn = isPointInTriangle(10f, 10f, 10f, 90f, 90f, 80f, vx, vy, uvw);

		Debug.Log("isPointInTriangle UVW: " + uvw.u + ":" + uvw.v + ":" + uvw.w + ":" + isIn);

		float[] polyX = new float[3];
		float[] polyY = new float[3];
		polyX[0] = 10f; polyY[0] = 10f;
		polyX[1] = 10f; polyY[1] = 90f;
		polyX[2] = 90f; polyY[2] = 80f;

		isIn = pointInPolygon(3, polyX, polyY, vx, vy);

		Debug.Log(" pointInPolygon: " + isIn);
	}


}

public static class BresenhamLine
{
	public static void drawLineOnTexture(Texture2D texture, Line line, Color color, int thick)
	{
		drawLineOnTexture(texture, (int)line.a.x, (int)line.a.y, (int)line.b.x, (int)line.b.y, color, thick);
	}

	/// <summary>
	/// Walks the longer axis one pixel at a time and paints a span across the other axis, scaled by
	/// 1/cos or 1/sin of the slope so the line stays about thick pixels wide; thick 2 at 45 degrees
	/// gives 2/0.707 = 2.83, truncated to 2.
	/// </summary>
	public static void drawLineOnTexture(Texture2D texture, int x1, int y1, int x2, int y2, Color color, int thick)
	{
		int w = Mathf.Abs(x2 - x1);
		int h = Mathf.Abs(y2 - y1);

		if (h <= w)
		{
			int thickness;

			// A single point has no slope to scale by, so it gets a one-pixel span.
			if (w == 0 && h == 0)
			{
				thickness = 1;
			}
			else
			{
				double adjustment = Mathf.Cos(Mathf.Atan2(h, w));

				if (adjustment != 0)
					thickness = (int)(thick / adjustment);
				else
					thickness = 1;
			}

			// thick 0 truncates to 0, so the span is raised to one pixel.
			if (thickness == 0) thickness = 1;

			// Bresenham error term and its two increments: b when staying on the row, c when
			// stepping to the next row.
			int a = 2 * h - w;
			int b = 2 * h;
			int c = 2 * (h - w);

			int x, sy;
			// From here w is reused as -1 or 1 to record whether the endpoints were swapped, and h
			// as the end x; x always starts at the smaller endpoint and counts up.
			if (x1 > x2)
			{
				x = x2;
				sy = y2;
				w = -1;
				h = x1;
			}
			else
			{
				x = x1;
				sy = y1;
				w = 1;
				h = x2;
			}
			int fwd, end, zz;
			// Span of thickness rows around sy: thickness 3 at sy 10 covers rows 9 to 11, and
			// thickness 2 covers rows 9 and 10.
			fwd = sy - (thickness / 2);
			end = fwd + thickness;
			for (zz = fwd; zz < end; zz++)
			{
				if (texture.GetPixel(x, zz).a != 1f)
				{
					texture.SetPixel(x, zz, color);
				}
			}// DRAW THE 'FIRST' VERTICAL LINE.

			// True when y grows as x grows from the start point, taking the swap into account;
			// otherwise the row steps down.
			if ((y2 - y1) * w > 0)
			{
				while (x < h)
				{
					x++;
					if (a < 0)
					{
						a = a + b;
					}
					else
					{
						sy++;
						a = a + c;
					}

					fwd = sy - (thickness / 2);
					end = fwd + thickness;
					for (zz = fwd; zz < end; zz++)
					{
						if (texture.GetPixel(x, zz).a != 1f)
						{
							texture.SetPixel(x, zz, color);
						}
					}// DRAW SUBSEQUENT VERTICAL LINES.
				}
			}
			else
			{
				while (x < h)
				{
					x++;
					if (a < 0)
					{
						a = a + b;
					}
					else
					{
						sy--;
						a = a + c;
					}

					fwd = sy - (thickness / 2);
					end = fwd + thickness;
					for (zz = fwd; zz < end; zz++)
					{
						if (texture.GetPixel(x, zz).a != 1f)
						{
							texture.SetPixel(x, zz, color);
						}
					}// DRAW SUBSEQUENT VERTICAL LINES.
				}
			}
		}
		else
		{
			// Mostly vertical case with the roles of x and y swapped; h exceeds w here, so there
			// is no zero-length case.
			int thickness;
			double adjustment = Mathf.Sin(Mathf.Atan2(h, w));

			if (adjustment != 0)
				thickness = (int)(thick / adjustment);
			else
				thickness = 1;

			if (thickness == 0) thickness = 1;

			int a = 2 * w - h;
			int b = 2 * w;
			int c = 2 * (w - h);

			int x, ex, sy, ey;
			if (y1 > y2)
			{
				sy = y2;
				x = x2;
				ey = y1;
				ex = -1;
			}
			else
			{
				sy = y1;
				x = x1;
				ey = y2;
				ex = 1;
			}
			int fwd, end, zz;
			fwd = x - (thickness / 2);
			end = fwd + thickness;
			for (zz = fwd; zz < end; zz++)
			{
				if (texture.GetPixel(zz, sy).a != 1f)
				{
					texture.SetPixel(zz, sy, color);
				}
			}// DRAW THE 'FIRST' HORIZONTAL LINE.

			if ((x2 - x1) * ex > 0)
			{
				while (sy < ey)
				{
					sy++;
					if (a < 0)
					{
						a = a + b;
					}
					else
					{
						x++;
						a = a + c;
					}

					fwd = x - (thickness / 2);
					end = fwd + thickness;
					for (zz = fwd; zz < end; zz++)
					{
						if (texture.GetPixel(zz, sy).a != 1f)
						{
							texture.SetPixel(zz, sy, color);
						}
					}// DRAW SUBSEQUENT HORIZONTAL LINES.
				}
			}
			else
			{
				while (sy < ey)
				{
					sy++;
					if (a < 0)
					{
						a = a + b;
					}
					else
					{
						x--;
						a = a + c;
					}

					fwd = x - (thickness / 2);
					end = fwd + thickness;
					for (zz = fwd; zz < end; zz++)
					{
						if (texture.GetPixel(zz, sy).a != 1f)
						{
							texture.SetPixel(zz, sy, color);
						}
					}// DRAW SUBSEQUENT HORIZONTAL LINES.
				}
			}
		}// DEFAULT TO A LINE UTILIZING A HORIZONTAL THICKNESS.
	}
}
