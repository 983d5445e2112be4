/*
 * Draws a keyboard key that shows up to four characters read from the KeyboardButtonStylable
 * attributes. The click and shifted-click characters appear large in the middle, and the
 * long-click pair appears small near the bottom. OnInit, run by every constructor, builds four
 * fill paints in two theme colours and reads the characters. OnDraw sizes the text from the clip
 * height on each pass and places either one character in the centre or two side by side.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Widget;

namespace Mobile.Droid.Norravo.CustomWidgets
{
    public class CustomKeyboardButton : Button
    {
        public CustomKeyboardButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            OnInit(null, null);
        }

        public CustomKeyboardButton(Context context)
            : base(context)
        {
            OnInit(context, null);
        }

        public CustomKeyboardButton(Context context, IAttributeSet set)
            : base(context, set)
        {
            OnInit(context, set);
        }

        public CustomKeyboardButton(Context context, IAttributeSet set, int defStyleAttr)
            : base(context, set, defStyleAttr)
        {
            OnInit(context, set);
        }

        public CustomKeyboardButton(Context context, IAttributeSet set, int defStyleAttr, int defStyleRes)
            : base(context, set, defStyleAttr, defStyleRes)
        {
            OnInit(context, set);
        }

        public EventHandler <string> KeyClick { get; set; }

        public string ClickCharacter { get; set; }
        public string LongClickCharacter { get; set; }
        public string ShiftedClickCharacter { get; set; }
        public string ShiftedLongClickCharacter { get; set; }

        private Context _context { get; set; }

        private Paint _paintForTextClick;
        private Paint _paintForTextShiftedClick;

        private Paint _paintForSmallTextClick;
        private Paint _paintForSmallTextShiftedClick;

        protected internal virtual void OnInit(Context context, IAttributeSet set)
        {
            // The handle constructor passes no context; the application's context reads the defaults.
            _context = context ?? Application.Context;

            var colorKeyboardButtonText = new Color(ContextCompat.GetColor(_context, Resource.Color.keyboardButtonText));
            var colorKeyboardButtonShiftedText = new Color(ContextCompat.GetColor(_context, Resource.Color.keyboardButtonShiftText));

            _paintForTextClick = new Paint { AntiAlias = true, Color = colorKeyboardButtonText };
            _paintForTextClick.SetStyle(Paint.Style.Fill);
            // Takes the button's typeface at init time, so a typeface set on the button later does
            // not reach these paints.
            _paintForTextClick.SetTypeface(Typeface);
            _paintForTextClick.TextAlign = Paint.Align.Center;

            // The small paints copy every setting of the large ones; OnDraw then changes only
            // their text size.
            _paintForSmallTextClick = new Paint(_paintForTextClick);

            _paintForTextShiftedClick = new Paint { AntiAlias = true, Color = colorKeyboardButtonShiftedText };
            _paintForTextShiftedClick.SetStyle(Paint.Style.Fill);
            _paintForTextShiftedClick.SetTypeface(Typeface);
            _paintForTextShiftedClick.TextAlign = Paint.Align.Center;

            _paintForSmallTextShiftedClick = new Paint(_paintForTextShiftedClick);

            // A character missing from the XML comes back null, and OnDraw treats null or empty as
            // absent.
            var array = _context?.Theme?.ObtainStyledAttributes(set, Resource.Styleable.KeyboardButtonStylable, 0, 0);

            ClickCharacter = array.GetString(Resource.Styleable.KeyboardButtonStylable_ClickCharacter);
            LongClickCharacter = array.GetString(Resource.Styleable.KeyboardButtonStylable_LongClickCharacter);

            ShiftedClickCharacter = array.GetString(Resource.Styleable.KeyboardButtonStylable_ShiftedClickCharacter);
            ShiftedLongClickCharacter = array.GetString(Resource.Styleable.KeyboardButtonStylable_ShiftedLongClickCharacter);
            array.Recycle();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            var hasClickChar = !string.IsNullOrEmpty(ClickCharacter);
            var hasShiftedClickChar = !string.IsNullOrEmpty(ShiftedClickCharacter);
            var hasLongClickChar = !string.IsNullOrEmpty(LongClickCharacter);
            var hasShiftedLongClickChar = !string.IsNullOrEmpty(ShiftedLongClickCharacter);

            if (hasClickChar | hasShiftedClickChar)
            {
                var bounds = canvas.ClipBounds;

                // With both characters present, they sit at one third and two thirds of the width;
                // with only one, it sits at the centre. For width 90 these positions are 30, 60
                // and 45.
                var centerLeft = (int) (bounds.Right/2.0);
                var centerLeftLeft = (int) (bounds.Right/3.0);
                var centerLeftRight = centerLeftLeft*2;

                // The text is half the view height, using integer division. For example, an 81 px
                // key gives 40.
                _paintForTextClick.TextSize = _paintForTextShiftedClick.TextSize = bounds.Bottom / 2;

                // The baseline is the vertical middle plus half the text height, which centres the
                // glyphs at the size just set.
                var baseline = (int) (bounds.Bottom/2.0) +
                               (int) Math.Abs((_paintForTextClick.Descent() + _paintForTextClick.Ascent()) /2.0);

                // This is true when exactly one of the pair is present, because the outer test
                // already requires at least one.
                if (!hasClickChar || !hasShiftedClickChar)
                {
                    if (hasClickChar)
                    {
                        canvas.DrawText(ClickCharacter, centerLeft, baseline, _paintForTextClick);
                    }

                    if (hasShiftedClickChar)
                    {
                        canvas.DrawText(ShiftedClickCharacter, centerLeft, baseline, _paintForTextShiftedClick);
                    }
                }
                else
                {
                    canvas.DrawText(ClickCharacter, centerLeftLeft, baseline, _paintForTextClick);
                    canvas.DrawText(ShiftedClickCharacter, centerLeftRight, baseline, _paintForTextShiftedClick);
                }
            }

            if (hasLongClickChar | hasShiftedLongClickChar)
            {
                var bounds = canvas.ClipBounds;

                var centerLeft = (int) (bounds.Right/2.0);
                // The small pair sits at two fifths and three fifths of the width, and a single
                // character sits at the centre. The baseline is 10% above the bottom. For a 100×80
                // key: x is 40 and 60 (or 50), the baseline is 72, and the text size is 16.
                var centerLeftLeft = (int) ((bounds.Right/5.0)*2);
                var centerLeftRight = centerLeftLeft + (int) (centerLeftLeft/2.0);
                var baseline = bounds.Bottom - (int)(bounds.Bottom * 0.1);

                _paintForSmallTextClick.TextSize = _paintForSmallTextShiftedClick.TextSize = bounds.Bottom / 5;

                if (!hasLongClickChar || !hasShiftedLongClickChar)
                {
                    if (hasLongClickChar)
                    {
                        canvas.DrawText(LongClickCharacter, centerLeft, baseline, _paintForSmallTextClick);
                    }

                    if (hasShiftedLongClickChar)
                    {
                        canvas.DrawText(ShiftedLongClickCharacter, centerLeft, baseline, _paintForSmallTextShiftedClick);
                        // Returning here only ends OnDraw early, since nothing remains to draw
                        // after it.
                        return;
                    }
                }
                else
                {
                    canvas.DrawText(LongClickCharacter, centerLeftLeft, baseline, _paintForSmallTextClick);
                    canvas.DrawText(ShiftedLongClickCharacter, centerLeftRight, baseline, _paintForSmallTextShiftedClick);
                }
            }
        }
    }
}
