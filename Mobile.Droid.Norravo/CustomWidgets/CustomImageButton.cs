/*
 * Draws a button with an image placed by one of three layout modes, all read from the
 * MenuButtonStylable attributes. Every constructor runs OnInit, which reads the main image, a
 * context icon and the mode from the theme, then sets the text gravity for that mode.
 * OnSizeChanged pads the text away from the image once the height is known. OnDraw paints the
 * image, and in one mode the icon, over the button's own drawing. Setting any of the three
 * properties invalidates the view and requests a new layout.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Object = Java.Lang.Object;
using Exception = System.Exception;

namespace Mobile.Droid.Norravo.CustomWidgets
{
    public class CustomImageButton : Button
    {
        public CustomImageButton(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            OnInit(null, null);
        }

        public CustomImageButton(Context context)
            : base(context)
        {
            OnInit(context, null);
        }

        public CustomImageButton(Context context, IAttributeSet set)
            : base(context, set)
        {
            OnInit(context, set);
        }

        public CustomImageButton(Context context, IAttributeSet set, int defStyleAttr)
            : base(context, set, defStyleAttr)
        {
            OnInit(context, set);
        }

        public CustomImageButton(Context context, IAttributeSet set, int defStyleAttr, int defStyleRes)
            : base(context, set, defStyleAttr, defStyleRes)
        {
            OnInit(context, set);
        }

        private Context _context { get; set; }

        private Drawable _drawable;
        private DrawingModeEnum _drawingMode;
        private Drawable _contextIcon;

        public Drawable Drawable
        {
            get => _drawable;
            set
            {
                _drawable = value;
                Invalidate();
                RequestLayout();
            }
        }

        public DrawingModeEnum DrawingMode
        {
            get => _drawingMode;
            set
            {
                _drawingMode = value;
                Invalidate();
                RequestLayout();
            }
        }

        public Drawable ContextIcon
        {
            get => _contextIcon;
            set
            {
                _contextIcon = value;
                Invalidate();
                RequestLayout();
            }
        }

        protected internal virtual void OnInit(Context context, IAttributeSet set)
        {
            // The handle constructor passes no context; the application's context reads the defaults.
            _context = context ?? Application.Context;

            // Reads the XML attribute set against the context's theme. With no attributes given,
            // the drawables come back null and the mode falls back to its default.
            var array = _context?.Theme?.ObtainStyledAttributes(set, Resource.Styleable.MenuButtonStylable, 0, 0);

            Drawable = array.GetDrawable(Resource.Styleable.MenuButtonStylable_MainImage);

            ContextIcon = array.GetDrawable(Resource.Styleable.MenuButtonStylable_ContextIconImage);

            // Falls back to LeftImageTextAlingment (1) when the attribute is absent. An integer
            // outside 1–3 becomes an enum value that no switch here handles, so no gravity,
            // padding or image is applied.
            DrawingMode = (DrawingModeEnum)array.GetInteger(Resource.Styleable.MenuButtonStylable_DrawingMode, (int) DrawingModeEnum.LeftImageTextAlingment);

            // The typed array must be recycled once and not read afterwards, so every attribute is
            // fetched before this call.
            array.Recycle();

            // Gravity is set only after the properties are read. CenterImageOnly keeps the
            // button's default gravity.
            switch (DrawingMode)
            {
                case DrawingModeEnum.LeftImageTextAlingment:
                    Gravity = GravityFlags.Start | GravityFlags.CenterVertical;
                    break;

                case DrawingModeEnum.CenterImageTextBottomWithIcon:
                    Gravity = GravityFlags.Center | GravityFlags.Bottom;
                    break;

                case DrawingModeEnum.CenterImageOnly:
                    break;
            }
        }

        protected override void
            OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Any exception thrown while padding is caught and ignored, and the padding then stays
            // as it was.
            try
            {
                switch (DrawingMode)
                {
                    case DrawingModeEnum.LeftImageTextAlingment:
                        // Left padding equals the height, which reserves a square at the left for
                        // the image. For example, h = 120 pushes the text 120 px to the right.
                        SetPadding(h, PaddingTop, PaddingRight, PaddingBottom);
                        break;

                    case DrawingModeEnum.CenterImageTextBottomWithIcon:
                        // A top padding of two thirds of the height keeps the text in the bottom
                        // third, below the centred image. For example, h = 120 gives a top padding
                        // of 80.
                        SetPadding(PaddingLeft, (int)((h / 3.0) * 2), PaddingRight, PaddingBottom);
                        break;

                    case DrawingModeEnum.CenterImageOnly:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            try
            {
                switch (DrawingMode)
                {
                    case DrawingModeEnum.LeftImageTextAlingment:
                        OnDrawLeftImageTextAlingmentMode(canvas);
                        break;

                    case DrawingModeEnum.CenterImageTextBottomWithIcon:
                        OnDrawCenterImageTextBottomWithIcon(canvas);
                        break;

                    case DrawingModeEnum.CenterImageOnly:
                        OnDrawCenterImageOnly(canvas);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void OnDrawLeftImageTextAlingmentMode(Canvas canvas)
        {
            if (Drawable == null)
            {
                return;
            }

            // The offsets derive from the clip's bottom edge, which is the view height when the
            // clip starts at the top.
            var bounds = canvas.ClipBounds;

            // Draws a square inset by 20% of the height. For bottom 100: top and left become 20,
            // bottom becomes 80, and right is set to that same 80, giving a 60×60 image.
            var leftOffset = (int) ((bounds.Bottom * 0.2));

            bounds.Top = leftOffset;
            bounds.Left = leftOffset;
            bounds.Bottom = bounds.Bottom - leftOffset;
            bounds.Right = bounds.Bottom;

            Drawable.SetBounds(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

            Drawable.Draw(canvas);
        }

        private void OnDrawCenterImageTextBottomWithIcon(Canvas canvas)
        {
            if (Drawable == null)
            {
                return;
            }

            var bounds = canvas.ClipBounds;

            // The image is a square between 10% from the top and 30% from the bottom, centred
            // horizontally. For a 300×100 clip: the offsets are 30 and 10, size is 60, and the
            // bounds are left 120, top 10, right 180, bottom 70.
            var bottomOffset = (int)((bounds.Bottom * 0.3));
            var topOffset = (int) ((bounds.Bottom*0.1));

            var size = bounds.Bottom - bottomOffset - topOffset;

            bounds.Bottom = bounds.Bottom - bottomOffset;
            bounds.Left = (int)((bounds.Right - (size)) / 2.0);
            bounds.Right = bounds.Right - (int)((bounds.Right - (size)) / 2.0);

            bounds.Top = topOffset;
            Drawable.SetBounds(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

            Drawable.Draw(canvas);


            if (ContextIcon == null)
            {
                return;
            }
            
            // The context icon is a square of 20% of the height in the top-right corner, inset 10%
            // from the top and right. Its bottom reuses topOffset, which is the same 10%. For a
            // 300×100 clip the bounds are left 270, top 10, right 290, bottom 30.
            var bounds2 = canvas.ClipBounds;

            var leftOffset = (int) ((bounds2.Bottom*0.1));

            var botOffset =  leftOffset;
            var size2 = (int)( bounds2.Bottom * 0.2);

            bounds2.Top = leftOffset;
            bounds2.Left = bounds2.Right - size2 - botOffset;

            bounds2.Bottom = topOffset + size2;
            bounds2.Right = bounds2.Right - botOffset;

            ContextIcon.SetBounds(bounds2.Left, bounds2.Top, bounds2.Right, bounds2.Bottom);

            ContextIcon.Draw(canvas);
        }

        private void OnDrawCenterImageOnly(Canvas canvas)
        {
            if (Drawable == null)
            {
                return;
            }

            var bounds = canvas.ClipBounds;

            // The image is a centred square of 80% of the height. For a 300×100 clip: both offsets
            // are 10, size is 80, and the bounds are left 110, top 10, right 190, bottom 90.
            var topOffset = (int)((bounds.Bottom * 0.1));
            var bottomOffset = (int) ((bounds.Bottom * 0.1));

            var size = bounds.Bottom - bottomOffset - topOffset;

            bounds.Bottom = bounds.Bottom - bottomOffset;
            bounds.Left = (int)((bounds.Right - (size)) / 2.0);
            bounds.Right = bounds.Right - (int)((bounds.Right - (size)) / 2.0);

            bounds.Top = topOffset;

            Drawable.SetBounds(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

            Drawable.Draw(canvas);
        }

        /// <summary>
        /// OnInit casts the DrawingMode attribute's integer straight to these values, so the XML
        /// must use 1, 2 or 3.
        /// </summary>
        public enum DrawingModeEnum
        {
            LeftImageTextAlingment = 0x1,
            CenterImageTextBottomWithIcon = 0x2,
            CenterImageOnly = 0x3
        }
    }
}
