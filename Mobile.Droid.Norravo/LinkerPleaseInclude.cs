/*
 * Attaches handlers to events and reads or writes properties of Android widgets, the activity
 * title and the binding interfaces INotifyPropertyChanged, INotifyCollectionChanged and ICommand,
 * so these members are referenced in compiled code. The Xamarin linker strips members it finds no
 * reference to, and these references keep them in the build. Each handler body only writes a value
 * back to the same member, toggles it or discards it.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Android.Content;
using Android.Widget;
using MvvmCross.IoC;
using static Android.Widget.CompoundButton;

namespace Mobile.Droid.Norravo
{
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            // Writing Text back to itself references both the getter and the setter of Text.
            button.Click += (s, e) =>
            {
                button.Text = $"{button.Text}";
            };
        }

        public void Include(CheckBox checkBox)
        {
            checkBox.CheckedChange += delegate (object sender, CheckedChangeEventArgs args)
            {
                // Reading and writing Checked references both accessors of that property.
                checkBox.Checked = !checkBox.Checked;
            };
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += delegate (object sender, CheckedChangeEventArgs args)
            {
                @switch.Checked = !@switch.Checked;
            };
        }

        public void Include(Android.Views.View view)
        {
            view.Click += (s, e) =>
            {
                view.ContentDescription = $"{view.ContentDescription}";
            };
        }

        public void Include(TextView text)
        {
            text.TextChanged += (object sender, Android.Text.TextChangedEventArgs args) =>
            {
                text.Text = $"{text.Text}";
            };

            // Hint is touched in the method body itself rather than in the handler.
            text.Hint = $"{text.Hint}";
        }

        public void Include(CheckedTextView text)
        {
            text.TextChanged += (object sender, Android.Text.TextChangedEventArgs args) =>
            {
                text.Text = $"{text.Text}";
            };

            text.Hint = $"{text.Hint}";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (object sender, CheckedChangeEventArgs args) =>
            {
                cb.Checked = !cb.Checked;
            };
        }

        public void Include(SeekBar sb)
        {
            sb.ProgressChanged += (object sender, SeekBar.ProgressChangedEventArgs args) =>
            {
                // Progress is both read and written, so both accessors of the SeekBar property are
                // referenced.
                sb.Progress = sb.Progress + 1;
            };
        }

        public void Include(Android.App.Activity act)
        {
            act.Title = $"{act.Title}";
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged += (s, e) =>
            {
                // Interpolating each event-args property references its getter, and the resulting
                // string is discarded.
                var h = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}";
            };
        }

        public void Include(ICommand command)
        {
            command.CanExecuteChanged += (s, e) =>
            {
                // References CanExecute and Execute as well as the CanExecuteChanged event.
                if (command.CanExecute(null))
                    command.Execute(null);
            };

        }

        public void Include(MvxPropertyInjector injector)
        {
            // Constructing the injector references its parameterless constructor, so the type can
            // still be created after linking.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) =>
            {
                var h = $"{e.PropertyName}";
            };
        }
    }
}
