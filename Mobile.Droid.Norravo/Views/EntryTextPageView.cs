/*
 * Shows a text-entry page whose text comes from the view model's phone keyboard buffer and appears
 * in a text view with a blinking bar cursor. A 500 ms timer and every buffer change both call
 * RefreshText, which moves to the UI thread and alternates between the text with and without a
 * trailing bar. When the page is created, letter keys get two-colour labels and a shift button
 * toggles its selected state. The timer is stopped and disposed when the page is destroyed.
 */
using System;
using System.Timers;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Java.Lang;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Entry;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class EntryTextPageView : MvxBaseView<EntryTextPageViewModel>
    {
        /// <summary>
        /// Created in OnCreate; its Elapsed handler runs on a thread-pool thread, not the UI
        /// thread.
        /// </summary>
        public System.Timers.Timer _timer;
        private bool isShiftActived { get; set; }

        /// <summary>
        /// Cursor phase: true means the next refresh appends the bar, and every refresh flips it.
        /// </summary>
        private bool cursorVisible;

        private TextView messageTextView;
        private string _keyboardText = "";
        /// <summary>
        /// Binding target. Setting it redraws at once, which also advances the cursor phase.
        /// </summary>
        public string KeyboardText
        {
            get
            {
                return _keyboardText;
            }
            set
            {
                _keyboardText = value;
                RefreshText();
            }
        }

        protected override int ContentViewId => Resource.Layout.entryTextPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This binding can push the buffer before messageTextView is assigned. RefreshText
            // then returns early, and the assignment further down copies the stored text into the
            // view.
            this.CreateBinding().For(_ => KeyboardText).To(vm => vm.MvxPhoneKeyboard.KeyboardBuffer).Apply();
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxEntryTextPage.PageLabel).Apply();

            // Only flips the local flag and the button's Selected state; key labels are left
            // unchanged.
            FindViewById<Button>(Resource.Id.shift).Click += (s, e) =>
            {
                isShiftActived = !isShiftActived;
                (s as Button).Selected = isShiftActived;
            };

            messageTextView = FindViewById<TextView>(Resource.Id.entryEditText);
            // Shows any text the binding stored before the text view was found.
            messageTextView.Text = _keyboardText;

            SetKeyboardKeysSpan(Resource.Id.key_e,
                Resource.Id.key_d,
                Resource.Id.key_r,
                Resource.Id.key_t,
                Resource.Id.key_z,
                Resource.Id.key_a,
                Resource.Id.key_c,
                Resource.Id.key_q,
                Resource.Id.key_s,
                Resource.Id.key_f,
                Resource.Id.key_g,
                Resource.Id.key_b,
                Resource.Id.key_v,
                Resource.Id.key_y);


            // At 500 ms per tick the bar shows on one tick and hides on the next, giving a
            // one-second blink cycle.
            _timer = new System.Timers.Timer(500);
            _timer.Elapsed += (s, e) =>
            {
                RefreshText();
            };
            _timer.Start();
        }

        /// <summary>
        /// The blink timer ends with the page, so it no longer holds the destroyed page.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _timer.Stop();
            _timer.Dispose();
        }

        void SetKeyboardKeysSpan(params int[] buttonIds)
        {
            // The colours are resolved once, and the same two span objects are applied to every
            // key.
            var foregroundSpanFirstChar = new ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.norravoEntryButtonKeyboardFirstCharColor)));
            var foregroundSpanSecondChar = new ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.norravoEntryButtonKeyboardSecondCharColor)));

            for (int i = 0; i < buttonIds.Length; i++)
            {
                int id = buttonIds[i];
                // Each id must name a Button in this layout, because its Text is read without a
                // null check.
                Button button = FindViewById<Button>(id);
                SpannableString ss = new SpannableString(button.Text);
                // The length checks keep spans in range. For a label "ab", 'a' gets the first
                // colour over [0,1) and 'b' the second over [1,2). A one-letter label gets only
                // the first colour, and an empty label gets none.
                if (button.Text.Length > 0)
                {
                    ss.SetSpan(foregroundSpanFirstChar, 0, 1, SpanTypes.ExclusiveExclusive);
                }
                if (button.Text.Length > 1)
                {
                    ss.SetSpan(foregroundSpanSecondChar, 1, 2, SpanTypes.ExclusiveExclusive);
                }
                button.SetText(ss, TextView.BufferType.Spannable);
            }

        }

        void RefreshText()
        {
            // Skips updates that arrive before OnCreate has found the text view.
            if (messageTextView is null)
            {
                return;
            }

            // Timer ticks arrive on a background thread, and Android views may be changed only on
            // the UI thread.
            RunOnUiThread(() =>
            {
                try
                {
                    if (cursorVisible)
                    {
                        messageTextView.Text = KeyboardText + "|";

                    }
                    else
                    {
                        messageTextView.Text = KeyboardText;
                    }
                    // Flipped after every refresh, so a buffer change in mid-cycle also shifts the
                    // blink phase.
                    cursorVisible = !cursorVisible;
                }
                catch (System.Exception ex)
                {
                }
            });

        }
    }
}
