/*
 * Shows the SMS compose page. Its text comes from the view model's phone keyboard buffer through a
 * binding and appears with a trailing bar that a 500 ms timer blinks on and off. Buffer changes
 * and timer ticks both go through RefreshText, which switches to the UI thread and flips the
 * cursor phase on each call. When the page is created, the letter keys get their first two
 * characters coloured and a shift button toggles its selected state. The intent filters make the
 * page a target for sms, smsto, mms and mmsto links, for the conversation MIME type and for
 * plain-text shares.
 */
using System;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Java.Lang;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.SMS;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault },
        DataMimeTypes = new[] { "vnd.android-dir/mms-sms" })]
    [IntentFilter(
        new[] { Intent.ActionView, Intent.ActionSendto },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataSchemes = new[] { "sms", "smsto", "mms", "mmsto" })]
    [IntentFilter(
        new[] { Intent.ActionSend },
        Categories = new[] { Intent.CategoryDefault },
        DataMimeTypes = new[] { "text/plain" })]
    public class SMSPageView : MvxBaseView<SMSPageViewModel>
    {
        // Created in OnCreate; Elapsed fires on a pool thread every 500 ms.
        public System.Timers.Timer _timer;
        private bool isShiftActived { get; set; }

        // True means the next refresh shows the bar; every refresh flips it.
        private bool cursorVisible;

        private TextView messageTextView;
        private string _keyboardText = "";
        // Each value set by the binding redraws the text view at once.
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

        protected override int ContentViewId => Resource.Layout.smsPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The first buffer value can arrive while messageTextView is still null. RefreshText
            // returns early then, and the text is copied into the view once the view is found.
            this.CreateBinding().For(_ => KeyboardText).To(vm => vm.MvxPhoneKeyboard.KeyboardBuffer).Apply();
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxSMSPage.PageLabel).Apply();

            // Toggles the flag and mirrors it into the button's Selected state; no key label is
            // rewritten here.
            FindViewById<Button>(Resource.Id.shift).Click += (s, e) =>
            {
                isShiftActived = !isShiftActived;
                (s as Button).Selected = isShiftActived;
            };

            messageTextView = FindViewById<TextView>(Resource.Id.entryEditText);
            // Shows any text already pushed by the binding.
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


            // Ticks alternate between bar shown and bar hidden, so one blink takes a second.
            _timer = new System.Timers.Timer(500);
            _timer.Elapsed += (s, e) =>
            {
                RefreshText();
            };
            _timer.Start();
        }

        void SetKeyboardKeysSpan(params int[] buttonIds)
        {
            // Both colours are resolved once and shared by every key.
            var foregroundSpanFirstChar = new ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.norravoEntryButtonKeyboardFirstCharColor)));
            var foregroundSpanSecondChar = new ForegroundColorSpan(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.norravoEntryButtonKeyboardSecondCharColor)));

            for (int i = 0; i < buttonIds.Length; i++)
            {
                int id = buttonIds[i];
                // Each listed id must be a Button in smsPageLayout, since its Text is read without
                // a null check.
                Button button = FindViewById<Button>(id);
                SpannableString ss = new SpannableString(button.Text);
                // The length checks keep spans in range: with "ab", 'a' takes the first colour and
                // 'b' the second, a one-character label takes only the first, and an empty label
                // takes none.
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
            // Updates that come before the text view is found are dropped.
            if (messageTextView is null)
            {
                return;
            }

            // Needed because timer ticks arrive off the UI thread, where Android views must not be
            // changed.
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
                    // Buffer changes also flip the phase, so typing can shift the blink timing.
                    cursorVisible = !cursorVisible;
                }
                catch (System.Exception ex)
                {
                }
            });

        }
    }
}
