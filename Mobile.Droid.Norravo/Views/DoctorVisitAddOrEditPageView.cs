/*
 * Styles five tappable TextViews as a single-choice group: the selected one gets black text with
 * an underline, and the others are set back to plain text. OnCreate binds the window title, wires
 * a Click and a TextChanged handler to each view, and styles P as the first choice.
 * ChangeActiveSpannable moves the selection by styling the new view and resetting the rest. The
 * TextChanged handler styles the active view again whenever its text changes. The
 * isRuntimeChangeText flag makes the handler skip the change event raised by this class's own
 * SetText calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Doctor;
using MvvmCross.Binding.BindingContext;

namespace Mobile.Droid.Norravo.Views
{
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class DoctorVisitAddOrEditPageView : MvxBaseView<DoctorVisitAddOrEditPageViewModel>
    {
        /// <summary>
        /// Raised just before this class calls SetText itself, so the next TextChanged, the one
        /// that call raises, is consumed here instead of restyling the text a second time.
        /// </summary>
        private bool isRuntimeChangeText;
        /// <summary>
        /// Id of the one TextView currently styled as selected; it starts as P to match the
        /// SetTextSpan call at the end of OnCreate.
        /// </summary>
        private int activeSpannable = Resource.Id.PTextView;
        protected override int ContentViewId => Resource.Layout.page_doctor_visit_add_or_edit_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding().For(x => x.Title).To<DoctorVisitAddOrEditPageViewModel>(vm => vm.MvxDoctorVisitAddOrEditPage.PageLabel).Apply();

            // Tapping any of the five views selects it; tapping the view that is already active
            // does nothing.
            FindViewById<TextView>(Resource.Id.PTextView).Click += (object s, EventArgs e) => ChangeActiveSpannable(Resource.Id.PTextView);
            FindViewById<TextView>(Resource.Id.QTextView).Click += (object s, EventArgs e) => ChangeActiveSpannable(Resource.Id.QTextView);
            FindViewById<TextView>(Resource.Id.RTextView).Click += (object s, EventArgs e) => ChangeActiveSpannable(Resource.Id.RTextView);
            FindViewById<TextView>(Resource.Id.STextView).Click += (object s, EventArgs e) => ChangeActiveSpannable(Resource.Id.STextView);
            FindViewById<TextView>(Resource.Id.UTextView).Click += (object s, EventArgs e) => ChangeActiveSpannable(Resource.Id.UTextView);

            //Отследить текст, который только что поменяли, если id == активному спину, то изменить здесь его
            FindViewById<TextView>(Resource.Id.PTextView).TextChanged += DoctorVisitAddOrEditPageView_TextChanged;
            FindViewById<TextView>(Resource.Id.QTextView).TextChanged += DoctorVisitAddOrEditPageView_TextChanged;
            FindViewById<TextView>(Resource.Id.RTextView).TextChanged += DoctorVisitAddOrEditPageView_TextChanged;
            FindViewById<TextView>(Resource.Id.STextView).TextChanged += DoctorVisitAddOrEditPageView_TextChanged;
            FindViewById<TextView>(Resource.Id.UTextView).TextChanged += DoctorVisitAddOrEditPageView_TextChanged;

            // Marks the starting selection, which is the same view that activeSpannable already
            // names.
            SetTextSpan(Resource.Id.PTextView);
        }

        /// <summary>
        /// Moves the selection. Example: with P active, tapping Q underlines Q, sets
        /// activeSpannable to Q and strips the spans from P, R, S and U. activeSpannable is updated
        /// before the filter, so the newly chosen view is left out of the reset.
        /// </summary>
        private void ChangeActiveSpannable(int textViewId)
        {
            if (activeSpannable == textViewId)
            {
                return;
            }
            SetTextSpan(textViewId);

            //Reset All unselected items
            var allItems = new List<int>() { Resource.Id.PTextView, Resource.Id.QTextView, Resource.Id.RTextView, Resource.Id.STextView, Resource.Id.UTextView };
            activeSpannable = textViewId;
            ResetTextSpan(allItems.Where(x => x != activeSpannable).ToArray());
        }

        private void DoctorVisitAddOrEditPageView_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Consumes the one-shot flag set around this class's own SetText, so applying styling
            // does not loop back into this handler.
            if (isRuntimeChangeText)
            {
                isRuntimeChangeText = false;
                return;
            }

            // Only the active view is styled again on a text change; edits in the other views stay
            // plain.
            if (!(sender is TextView textView) || activeSpannable != textView.Id)
            {
                return;
            }


            var text = e?.Text?.ToString();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            //Из-за того что сетим спан, первый раз TextChanged вызывается
            var foreSpan = new ForegroundColorSpan(new Color(ContextCompat.GetColor(this, Resource.Color.black)));
            var spannable = new SpannableString(text);
            // The spans cover the whole text, for example 0 to 5 for a five-letter value.
            // ExclusiveExclusive means text inserted at either edge later is not covered.
            spannable.SetSpan(foreSpan, 0, text.Length, SpanTypes.ExclusiveExclusive);
            spannable.SetSpan(new UnderlineSpan(), 0, text.Length, SpanTypes.ExclusiveExclusive);

            // Raised before SetText so that the TextChanged it triggers is skipped.
            isRuntimeChangeText = true;
            textView.SetText(spannable, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Applies the selected look to each given view. A view with empty text gets a
        /// SpannableString with no spans. The flag is not raised here, so the resulting TextChanged
        /// reaches the handler, which styles the view again if it is the active one.
        /// </summary>
        private void SetTextSpan(params int[] textViewsIds)
        {
            ForegroundColorSpan foreSpan = new ForegroundColorSpan(new Color(ContextCompat.GetColor(this, Resource.Color.black)));
            for (int i = 0; i < textViewsIds.Length; i++)
            {
                var activeTextId = textViewsIds[i];
                var textView = FindViewById<TextView>(activeTextId);
                var spannable = new SpannableString(textView.Text);
                if (textView.Text.Length > 0)
                {
                    spannable.SetSpan(foreSpan, 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                    spannable.SetSpan(new UnderlineSpan(), 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                }
                textView.SetText(spannable, TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// Removes the selected look. Text is the plain string, so setting it back with
        /// BufferType.Normal drops every span. The flag is raised for each view because each
        /// SetText raises its own TextChanged.
        /// </summary>
        private void ResetTextSpan(params int[] textViewsIds)
        {
            for (int i = 0; i < textViewsIds.Length; i++)
            {
                var activeTextId = textViewsIds[i];
                var textView = FindViewById<TextView>(activeTextId);
                isRuntimeChangeText = true;
                textView.SetText(textView.Text, TextView.BufferType.Normal);
            }
        }
    }
}
