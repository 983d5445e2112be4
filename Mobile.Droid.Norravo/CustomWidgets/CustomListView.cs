/*
 * Subclasses the MvvmCross bound list view and runs an empty virtual Initialize from each of its
 * three constructors. This gives subclasses one setup hook however the view is created.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Views;
using Exception = System.Exception;

namespace Mobile.Droid.Norravo.CustomWidgets
{
    public class CustomListView : MvxListView
    {

        public CustomListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CustomListView(Context context, IAttributeSet attrs, IMvxAdapter adapter)
            : base(context, attrs, adapter)
        {
            Initialize();
        }

        protected CustomListView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }

        /// <summary>
        /// Called from the constructors, so an override runs before the overriding class's own
        /// constructor body.
        /// </summary>
        public virtual void Initialize()
        {
        }
    }
}
