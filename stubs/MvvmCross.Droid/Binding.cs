// Stand-in for MvvmCross's Android bindings: the local:MvxBind layout attribute, the fluent
// CreateBinding().For().To().Apply(), the value converters and MvxListView. Property paths follow
// INotifyPropertyChanged at every step; a change reaches the view on the UI thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Binding.Views;
using StandIn;

namespace MvvmCross.Converters
{
    public static class MvxValueConverters
    {
        /// <summary>
        /// The converters of the view assemblies, by class name without "ValueConverter".
        /// </summary>
        public static Dictionary<string, IMvxValueConverter> Registered { get; } = new Dictionary<string, IMvxValueConverter>();
    }
}

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// Follows a property path from a source object; Changed fires when any step changes.
    /// </summary>
    internal class MvxPathObserver
    {
        private readonly string[] _path;
        private readonly List<INotifyPropertyChanged> _hooked = new List<INotifyPropertyChanged>();
        private readonly object _source;

        public MvxPathObserver(object source, string path)
        {
            _source = source;
            _path = string.IsNullOrEmpty(path) ? new string[0] : path.Split('.');
            Hook();
        }

        public event Action Changed;

        public object Value
        {
            get
            {
                var current = _source;
                foreach (var name in _path)
                    current = current == null ? null : current.GetType().GetProperty(name)?.GetValue(current);
                return current;
            }
        }

        public void Detach()
        {
            lock (_hooked)
            {
                foreach (var hooked in _hooked)
                    hooked.PropertyChanged -= OnPropertyChanged;
                _hooked.Clear();
            }
        }

        /// <summary>
        /// View models change their properties from any thread, so one hook runs at a time.
        /// </summary>
        private void Hook()
        {
            lock (_hooked)
            {
                Detach();
                var current = _source;
                for (var i = 0; i < _path.Length && current != null; i++)
                {
                    if (current is INotifyPropertyChanged notify)
                    {
                        notify.PropertyChanged += OnPropertyChanged;
                        _hooked.Add(notify);
                    }
                    current = current.GetType().GetProperty(_path[i])?.GetValue(current);
                }
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || _path.Contains(e.PropertyName))
            {
                Hook();
                Changed?.Invoke();
            }
        }
    }

    /// <summary>
    /// The bindings of one view model to a page's views.
    /// </summary>
    public class MvxBindingContext
    {
        private static readonly Regex ConverterCall = new Regex(@"^(\w+)\((.*)\)$");
        private readonly List<MvxPathObserver> _observers = new List<MvxPathObserver>();

        public MvxBindingContext(object dataContext)
        {
            DataContext = dataContext;
        }

        public object DataContext { get; }

        /// <summary>
        /// Binds every view of the tree that has a local:MvxBind attribute, such as
        /// "Text A.B; Click SomeCommand; Visibility BoolToVisibleGone(A.IsVisible)".
        /// </summary>
        public void BindLayout(View root)
        {
            foreach (var view in root.Descendants().ToList())
            {
                var description = view.Attributes?.GetAttributeValue("MvxBind");
                if (string.IsNullOrWhiteSpace(description))
                    continue;
                foreach (var part in description.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
                {
                    var space = part.IndexOf(' ');
                    var target = part.Substring(0, space);
                    var source = part.Substring(space + 1).Trim();
                    IMvxValueConverter converter = null;
                    var call = ConverterCall.Match(source);
                    if (call.Success)
                    {
                        converter = MvxValueConverters.Registered[call.Groups[1].Value];
                        source = call.Groups[2].Value.Trim();
                    }
                    Bind(view, target, source, converter);
                }
            }
        }

        public void Bind(object target, string targetProperty, string sourcePath, IMvxValueConverter converter)
        {
            var observer = new MvxPathObserver(DataContext, sourcePath);
            _observers.Add(observer);

            if (targetProperty == "Click" && target is View clickable)
            {
                clickable.Click += (s, e) => Execute(observer.Value as ICommand, null);
                return;
            }
            if (targetProperty == "ItemClick" && target is MvxListView list)
            {
                list.ItemClick = new MvxDeferredCommand(() => observer.Value as ICommand);
                return;
            }

            void Apply() => SetTarget(target, targetProperty, converter == null ? observer.Value
                : converter.Convert(observer.Value, typeof(object), null, CultureInfo.CurrentUICulture));
            Apply();
            observer.Changed += () => Phone.Post(Apply);
        }

        public void Clear()
        {
            foreach (var observer in _observers)
                observer.Detach();
            _observers.Clear();
        }

        internal static void Execute(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        private static void SetTarget(object target, string property, object value)
        {
            switch (property)
            {
                case "Text" when target is TextView text:
                    text.Text = value?.ToString();
                    return;
                case "DrawableName" when target is ImageView image:
                    image.Source = value?.ToString();
                    return;
                case "Visibility" when target is View view && value is ViewStates states:
                    view.Visibility = states;
                    return;
                case "Visible" when target is View view:
                    view.Visibility = value is true ? ViewStates.Visible : ViewStates.Gone;
                    return;
            }
            // An unknown target property throws here, whereas MvvmCross logs a warning and skips
            // that binding.
            var info = target.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new InvalidOperationException($"{target.GetType().Name} has no property {property} to bind.");
            info.SetValue(target, value);
        }

        private class MvxDeferredCommand : ICommand
        {
            private readonly Func<ICommand> _command;

            public MvxDeferredCommand(Func<ICommand> command)
            {
                _command = command;
            }

            public event EventHandler CanExecuteChanged { add { } remove { } }

            public bool CanExecute(object parameter) => _command()?.CanExecute(parameter) == true;

            public void Execute(object parameter) => _command()?.Execute(parameter);
        }
    }

    public class MvxFluentBindingDescription<TViewModel> where TViewModel : class, ViewModels.IMvxViewModel
    {
        private readonly MvxAppCompatActivity<TViewModel> _owner;
        private object _target;
        private string _targetProperty;
        private string _sourcePath;

        internal MvxFluentBindingDescription(MvxAppCompatActivity<TViewModel> owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TViewModel> For(Expression<Func<MvxAppCompatActivity<TViewModel>, object>> targetProperty)
        {
            var member = Member(targetProperty.Body);
            _targetProperty = member.Member.Name;
            _target = member.Expression is ParameterExpression
                ? _owner
                : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            return this;
        }

        public MvxFluentBindingDescription<TViewModel> To(Expression<Func<TViewModel, object>> sourcePath)
        {
            _sourcePath = Path(sourcePath.Body);
            return this;
        }

        public MvxFluentBindingDescription<TViewModel> To<TSource>(Expression<Func<TSource, object>> sourcePath)
        {
            _sourcePath = Path(sourcePath.Body);
            return this;
        }

        public void Apply() => _owner.BindingContext.Bind(_target, _targetProperty, _sourcePath, null);

        private static MemberExpression Member(Expression body) => (MemberExpression)(body is UnaryExpression unary ? unary.Operand : body);

        private static string Path(Expression body)
        {
            var names = new List<string>();
            for (var member = Member(body); member != null; member = member.Expression as MemberExpression)
                names.Insert(0, member.Member.Name);
            return string.Join(".", names);
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescription<TViewModel> CreateBinding<TViewModel>(this MvxAppCompatActivity<TViewModel> owner)
            where TViewModel : class, ViewModels.IMvxViewModel
            => new MvxFluentBindingDescription<TViewModel>(owner);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public interface IMvxAdapter
    {
        int ItemTemplateId { get; set; }
        IEnumerable ItemsSource { get; set; }
    }

    /// <summary>
    /// A list whose rows are its item template, inflated and bound to each item of ItemsSource.
    /// </summary>
    public class MvxListView : ListView, IMvxAdapter
    {
        private IEnumerable _itemsSource;

        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, null) { }

        /// <summary>
        /// The adapter argument is ignored, unlike MvvmCross's MvxListView, which uses it as the
        /// list's adapter.
        /// </summary>
        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs)
        {
            var template = attrs?.GetAttributeValue("MvxItemTemplate");
            if (template != null)
                ItemTemplateId = Phone.Resources.Value("Layout", template.Substring(template.IndexOf('/') + 1));
        }

        protected MvxListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged changing)
                    changing.CollectionChanged += OnCollectionChanged;
                Refresh();
            }
        }

        public IList Items { get; private set; } = new List<object>();

        /// <summary>
        /// The person taps a row: ItemClick runs with its item.
        /// </summary>
        public void ClickItem(int index) => MvxBindingContext.Execute(ItemClick, Items[index]);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Phone.Post(Refresh);

        private void Refresh()
        {
            Children.Clear();
            Items = _itemsSource?.Cast<object>().ToList() ?? new List<object>();
            foreach (var item in Items)
            {
                var row = Phone.Inflate(Context, ItemTemplateId);
                new MvxBindingContext(item).BindLayout(row);
                Children.Add(row);
            }
        }
    }
}
