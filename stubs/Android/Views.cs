// Stand-in for Mono.Android: Android.Views. Views keep their text, visibility, state, click
// handlers and children.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        HideNavigation = 2,
        ImmersiveSticky = 4096
    }

    public enum StatusBarVisibility
    {
        Visible = 0
    }

    [Flags]
    public enum WindowManagerFlags
    {
        AllowLockWhileScreenOn = 0x00000001,
        KeepScreenOn = 0x00000080,
        ShowWhenLocked = 0x00080000,
        TurnScreenOn = 0x00200000,
        DismissKeyguard = 0x00400000
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterVertical = 16,
        Center = 17,
        Bottom = 80,
        Start = 8388611
    }

    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public View(Context context) : this(context, null) { }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        {
            Context = context;
            Attributes = attrs;
            if (attrs == null)
                return;
            Id = Phone.Resources.IdOf(attrs.GetAttributeValue("id"));
            Visibility = Enum.TryParse<ViewStates>(attrs.GetAttributeValue("visibility"), true, out var visibility) ? visibility : ViewStates.Visible;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

        public Context Context { get; }

        /// <summary>
        /// The attributes of the layout element this view came from (the stand-in keeps them for
        /// the bindings).
        /// </summary>
        public IAttributeSet Attributes { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public bool Selected { get; set; }

        public string ContentDescription { get; set; }

        public StatusBarVisibility SystemUiVisibility { get; set; }

        public Color? BackgroundColor { get; private set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public List<View> Children { get; } = new List<View>();

        public event EventHandler Click;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        /// <summary>
        /// Both do nothing here; Android schedules a redraw and a new layout pass.
        /// </summary>
        public void Invalidate() { }

        public void RequestLayout() { }

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// A view without an id keeps 0 here, where Android uses -1, and a lookup of 0 gives null
        /// instead of the first such view.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => (T)Descendants().FirstOrDefault(v => v.Id == id && id != 0);

        public IEnumerable<View> Descendants()
        {
            yield return this;
            foreach (var descendant in Children.ToList().SelectMany(c => c.Descendants()))
                yield return descendant;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>
        /// Lays the view out at the given size and draws it on a canvas that keeps the texts.
        /// </summary>
        public Canvas DrawAt(int width, int height)
        {
            OnSizeChanged(width, height, 0, 0);
            var canvas = new Canvas(width, height);
            OnDraw(canvas);
            return canvas;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            DecorView = new ViewGroup(context);
        }

        public ViewGroup DecorView { get; }

        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(int itemId, string title);
        IReadOnlyList<IMenuItem> Items { get; }
    }

    public class MenuInflater : Java.Lang.Object
    {
        /// <summary>
        /// Adds the items of Resources/menu/NAME.xml to the menu.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            // Items of submenus are added to this menu too, because Descendants reaches every
            // nested item; Android puts them in their submenu.
            foreach (var item in Phone.Resources.Load("menu", menuRes).Descendants("item"))
                menu.Add(Phone.Resources.IdOf(item.Value("id")), Phone.Resources.Text(item.Value("title")));
        }
    }
}
