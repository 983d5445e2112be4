// Stand-in for MvvmCross: the navigation service and the converters.
using System;
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public class NavigateEventArgs : EventArgs
    {
        public NavigateEventArgs(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }

    /// <summary>
    /// Shows and closes views for view models; the platform registers its own.
    /// </summary>
    public interface IMvxViewPresenter
    {
        void Show(IMvxViewModel viewModel);
        void Close(IMvxViewModel viewModel);
    }

    public interface IMvxNavigationService
    {
        event EventHandler<NavigateEventArgs> BeforeNavigate;
        Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Navigate(Type viewModelType);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// Builds the view model through the container, runs Prepare and Initialize, and hands it to
    /// the registered presenter.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        public event EventHandler<NavigateEventArgs> BeforeNavigate;

        public Task<bool> Navigate<TViewModel>() where TViewModel : IMvxViewModel => Navigate(typeof(TViewModel));

        public Task<bool> Navigate(Type viewModelType)
        {
            BeforeNavigate?.Invoke(this, new NavigateEventArgs(viewModelType));
            var viewModel = LoadViewModel(viewModelType);
            Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Show(viewModel);
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            Mvx.IoCProvider.Resolve<IMvxViewPresenter>().Close(viewModel);
            return Task.FromResult(true);
        }

        public static IMvxViewModel LoadViewModel(Type viewModelType)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            // Blocks on Initialize; MvvmCross awaits it instead of blocking.
            viewModel.Initialize().GetAwaiter().GetResult();
            return viewModel;
        }
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((TFrom)value, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
