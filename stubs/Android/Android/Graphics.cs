// Stand-in for Mono.Android's Android.Graphics, .Graphics.Drawables and .Drawables.Shapes: colours, bitmaps
// (a bundled PNG decodes to a bitmap of its size; nothing is painted), typefaces, paints and drawables.
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int _argb;

		public Color(int argb)
		{
			_argb = argb;
		}

		public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }

		public static Color Transparent { get { return new Color(0); } }

		public static Color Argb(int alpha, int red, int green, int blue)
		{
			return new Color(alpha << 24 | red << 16 | green << 8 | blue);
		}

		public static implicit operator int(Color color)
		{
			return color._argb;
		}
	}

	public class Typeface : Java.Lang.Object
	{
		Typeface()
		{
		}

		public static Typeface CreateFromAsset(AssetManager mgr, string path)
		{
			// The path is ignored and no asset is read in this stub, whereas Android loads the
			// font file from the app's assets.
			return new Typeface();
		}
	}

	public class Rect : Java.Lang.Object
	{
		public Rect()
		{
		}

		public Rect(int left, int top, int right, int bottom)
		{
			Set(left, top, right, bottom);
		}

		public int Left { get; set; }

		public int Top { get; set; }

		public int Right { get; set; }

		public int Bottom { get; set; }

		public int Width()
		{
			return Right - Left;
		}

		public int Height()
		{
			return Bottom - Top;
		}

		public void Set(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public void Inset(int dx, int dy)
		{
			Set(Left + dx, Top + dy, Right - dx, Bottom - dy);
		}
	}

	public class RectF : Java.Lang.Object
	{
		/// <summary>
		/// The rectangle's coordinates are ignored in this stub, whereas Android copies them into
		/// the new RectF.
		/// </summary>
		public RectF(Rect r)
		{
		}
	}

	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }

		public bool AntiAlias { get; set; }

		public float StrokeWidth { get; set; }

		public void SetStyle(Style style)
		{
		}

		public sealed class Style : Java.Lang.Object
		{
			Style()
			{
			}

			public static Style Stroke { get; } = new Style();
		}
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode()
			{
			}

			public static Mode Add { get; } = new Mode();
		}
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		Bitmap(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		/// <summary>
		/// The config is ignored, and no check is made that width and height are positive; Android
		/// throws IllegalArgumentException when either is zero or less.
		/// </summary>
		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			return new Bitmap(width, height);
		}

		internal static Bitmap FromPng(byte[] png)
		{
			// A PNG's IHDR chunk gives its width and height, big-endian, at bytes 16 and 20.
			return new Bitmap(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
		}

		public sealed class Config : Java.Lang.Object
		{
			Config()
			{
			}

			public static Config Argb4444 { get; } = new Config();
		}
	}

	public static class BitmapFactory
	{
		/// <summary>
		/// Null when the id names no bundled drawable, as on Android.
		/// </summary>
		public static Bitmap DecodeResource(Resources res, int id)
		{
			var path = res.GetDrawablePath(id);
			return path != null && File.Exists(path) ? Bitmap.FromPng(File.ReadAllBytes(path)) : null;
		}
	}

	public class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap)
		{
		}

		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
		{
		}

		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
		{
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color)
		{
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap)
		{
			Bitmap = bitmap;
		}

		public Bitmap Bitmap { get; private set; }
	}

	public class GradientDrawable : Drawable
	{
		public void SetColor(int argb)
		{
		}

		public void SetCornerRadius(float radius)
		{
		}

		public void SetStroke(int width, int color, float dashWidth, float dashGap)
		{
		}
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable(Shapes.Shape s)
		{
		}

		public void SetColorFilter(Color color, PorterDuff.Mode mode)
		{
		}
	}

	public class LayerDrawable : Drawable
	{
		public LayerDrawable(Drawable[] layers)
		{
		}

		public void SetLayerInset(int index, int l, int t, int r, int b)
		{
		}
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object
	{
	}

	public class RectShape : Shape
	{
	}
}
