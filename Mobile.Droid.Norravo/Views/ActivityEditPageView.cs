/*
 * Shows the activity edit screen, binds its title to the view model's page label and keeps the
 * activity name field drawn in black, underlined text. SetTextSpan styles the field's text once at
 * creation, and the TextChanged handler restyles it after each edit. Both rebuild the text as a
 * SpannableString whose spans cover its full length. A flag is set just before the handler's own
 * SetText so that the next TextChanged is skipped, since replacing the text raises the event
 * again.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Activity;
using MvvmCross.Binding.BindingContext;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActivityEditPageView : MvxBaseView<ActivityEditPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.ActivityEditPageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.CreateBinding()
                .For(_ => _.Title)
                .To<ActivityEditPageViewModel>(vm => vm.MvxActivityEditPage.PageLabel)
                .Apply();

            // Attached before SetTextSpan runs, so the SetText done at creation already passes
            // through this handler.
            FindViewById<TextView>(Resource.Id.etxtActivityName).TextChanged += ActivityEditPageView_TextChanged;
            this.SetTextSpan(new int[] { Resource.Id.etxtActivityName });

        }

        /// <summary>
        /// True only between the handler's own SetText and the TextChanged event that it raises;
        /// the handler consumes the flag and clears it.
        /// </summary>
        private bool isRuntimeChangeText = false;
        private void ActivityEditPageView_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.isRuntimeChangeText)
            {
                this.isRuntimeChangeText = false;
                return;
            }
            // If the event data is null or the field is empty, the handler returns without
            // styling.
            var parameter = e?.Text?.ToString();
            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }
            var foregroundSpanColor = new Android.Text.Style.ForegroundColorSpan(
                new Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.norravoBlack)));

            var spannableString = new SpannableString(parameter);
            // ExclusiveExclusive spans do not grow at their ends, so newly typed characters start
            // unstyled until this handler runs again and spans the whole new length; for "abc"
            // both spans cover 0 to 3.
            spannableString.SetSpan(foregroundSpanColor, 0, parameter.Length, SpanTypes.ExclusiveExclusive);
            spannableString.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, parameter.Length, SpanTypes.ExclusiveExclusive);

            if (sender is TextView textView)
            {
                this.isRuntimeChangeText = true;
                textView.SetText(spannableString, TextView.BufferType.Spannable);
            }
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

                // An empty field still gets a SpannableString, just with no spans set.
                if (textView.Text.Length > 0)
                {
                    spannableString.SetSpan(foregroundSpanColor, 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                    spannableString.SetSpan(new Android.Text.Style.UnderlineSpan(), 0, textView.Text.Length, SpanTypes.ExclusiveExclusive);
                }

                textView.SetText(spannableString, TextView.BufferType.Spannable);
            }
            
        }

    }
}
