// Stand-in for Mono.Android: Android.Text. Spans are kept with the text.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly string _text;

        public SpannableString(string text)
        {
            _text = text ?? string.Empty;
        }

        public List<Java.Lang.Object> Spans { get; } = new List<Java.Lang.Object>();

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {_text.Length}");
            // Only the span object is kept; start, end and flags are checked and then dropped,
            // whereas Android records them.
            Spans.Add(what);
        }

        public override string ToString() => _text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Graphics.Color color)
        {
            Color = color;
        }

        public Graphics.Color Color { get; }
    }

    public class UnderlineSpan : Java.Lang.Object
    {
    }
}
