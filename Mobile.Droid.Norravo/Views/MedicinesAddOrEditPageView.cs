/*
 * Shows the medicine add or edit screen with a bound title and two clickable text fields, start
 * time and read more. Only the active field is drawn in black, underlined text. A click makes the
 * clicked field active: SetTextSpan styles it and ResetTextSpan returns the other field to plain
 * text. The TextChanged handler restyles only the active field after each change. A shared flag
 * lets the handler skip the event raised by its own SetText and by ResetTextSpan's SetText.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Droid.Plugin.PhoneSMSSupport;
using Mobile.Shared.Norravo.Model;
using Mobile.Shared.Norravo.ViewModel.Activity;
using Mobile.Shared.Norravo.ViewModel.Medicines;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MedicinesAddOrEditPageView : MvxBaseView<MedicinesAddOrEditPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.MedicinesAddOrEditPageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding()
                .For(_ => _.Title)
                .To<MedicinesAddOrEditPageViewModel>(vm => vm.MvxMedicinesAddOrEditPage.PageLabel)
                .Apply();

            FindViewById<TextView>(Resource.Id.txtStartTime).Click += (s, e) => ChangeActiveSpannable(Resource.Id.txtStartTime);
            FindViewById<TextView>(Resource.Id.txtReadMore).Click += (s, e) => ChangeActiveSpannable(Resource.Id.txtReadMore);


            FindViewById<TextView>(Resource.Id.txtStartTime).TextChanged += MedicinesAddOrEditPageView_TextChanged;
            FindViewById<TextView>(Resource.Id.txtReadMore).TextChanged += MedicinesAddOrEditPageView_TextChanged;

            // Matches the initial active field. The SetText here raises TextChanged, which
            // restyles the field again because it is the active one.
            this.SetTextSpan(new int[] { Resource.Id.txtStartTime });
        }

        /// <summary>
        /// Id of the field that currently carries the styling; it only ever holds one of the two
        /// field ids.
        /// </summary>
        private int activeSpannable = Resource.Id.txtStartTime;
        private void ChangeActiveSpannable(int textViewId)
        {
            // Clicking the field that is already active changes nothing.
            if(this.activeSpannable == textViewId)
            {
                return;
            }
            // The clicked field is styled while activeSpannable still holds the old id, so the
            // TextChanged from this SetText fails the id check and does not restyle a second time.
            // The field becomes active only at the end.
            this.SetTextSpan(new int[] { textViewId });
            // Picks whichever of the two fields was not clicked.
            this.ResetTextSpan(new int[] { textViewId == Resource.Id.txtStartTime ? Resource.Id.txtReadMore : Resource.Id.txtStartTime }) ;
            this.activeSpannable = textViewId;
        }

        private bool isRuntimeChangeText = false;
        private void MedicinesAddOrEditPageView_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.isRuntimeChangeText)
            {
                this.isRuntimeChangeText = false;
                return;
            }
            // Edits to the inactive field keep their plain text.
            if((sender as TextView)?.Id != this.activeSpannable)
            {
                return;
            }
            var parameter = e?.Text?.ToString();
            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }
            var foregroundSpanColor = new Android.Text.Style.ForegroundColorSpan(
                new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.norravoBlack)));

            var spannableString = new SpannableString(parameter);
            spannableString.SetSpan(foregroundSpanColor, 0, parameter.Length, SpanTypes.ExclusiveExclusive);
            spannableString.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, parameter.Length, SpanTypes.ExclusiveExclusive);
            // Set before SetText so the nested TextChanged is swallowed instead of restyling again
            // and again.
            this.isRuntimeChangeText = true;
            (sender as TextView).SetText(spannableString, TextView.BufferType.Spannable);
        }

        private void SetTextSpan(params int[] textViewsIds)
        {
            var foregroundSpanColor = new Android.Text.Style.ForegroundColorSpan(
                new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.norravoBlack)));
            for (int i = 0; i < textViewsIds.Length; i++)
            {
                var textViewId = textViewsIds[i];
                var textView = FindViewById<TextView>(textViewId);
                var spannableString = new SpannableString(textView.Text);

                if (textView.Text.Length > 0)
                {
                    spannableString.SetSpan(foregroundSpanColor, 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                    spannableString.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                }

                textView.SetText(spannableString, TextView.BufferType.Spannable);
            }

        }


        private void ResetTextSpan(params int[] textViewsIds)
        {
            for (int i = 0; i < textViewsIds.Length; i++)
            {
                var textViewId = textViewsIds[i];
                var textView = FindViewById<TextView>(textViewId);
                // Set for each field, since each SetText raises one TextChanged that would
                // otherwise reach the handler. Passing Text back with BufferType.Normal drops the
                // spans.
                this.isRuntimeChangeText = true;
                textView.SetText(textView.Text, TextView.BufferType.Normal);
            }

        }
    }
}
