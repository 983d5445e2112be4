// Stand-in for Mono.Android: Android.Graphics. A Canvas keeps the texts drawn on it.
using System.Collections.Generic;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static explicit operator int(Color color) => color.Argb;

        public override string ToString() => "#" + Argb.ToString("X8");
    }

    public class Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public class Typeface : Java.Lang.Object
    {
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }

        public enum Align { Left, Center, Right }

        public Paint() { }

        public Paint(Paint paint)
        {
            AntiAlias = paint.AntiAlias;
            Color = paint.Color;
            TextAlign = paint.TextAlign;
            TextSize = paint.TextSize;
        }

        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public Align TextAlign { get; set; }
        public float TextSize { get; set; } = 12;

        public void SetStyle(Style style) { }

        public Typeface SetTypeface(Typeface typeface) => typeface;

        /// <summary>
        /// Ascent and descent are fixed fractions of TextSize, whereas Android measures them from
        /// the typeface.
        /// </summary>
        public float Ascent() => -TextSize * 0.8f;

        public float Descent() => TextSize * 0.2f;
    }

    public class Canvas : Java.Lang.Object
    {
        private readonly int _width;
        private readonly int _height;

        public Canvas(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public List<string> Texts { get; } = new List<string>();

        public Rect ClipBounds => new Rect(0, 0, _width, _height);

        /// <summary>
        /// Only the text is kept; the position and paint are dropped, whereas Android renders them.
        /// </summary>
        public void DrawText(string text, float x, float y, Paint paint) => Texts.Add(text);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Drawable(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Rect Bounds { get; private set; } = new Rect(0, 0, 0, 0);

        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);

        public void Draw(Canvas canvas) { }
    }
}
