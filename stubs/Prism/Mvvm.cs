// Stand-in for Prism.Core and Prism.Wpf (Prism.Mvvm): BindableBase and the view model locator, with
// only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Interactivity")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Interactivity.InteractionRequest")]

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The host sets the factory (its container); without one a view model is created directly.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static Func<Type, object> _factory = Activator.CreateInstance;

        public static void SetDefaultViewModelFactory(Func<Type, object> factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Views.X gets ViewModels.XViewModel from the view's own assembly.
        /// </summary>
        internal static object CreateViewModel(Type viewType)
        {
            // Always appends ViewModel, so a view named XView gets XViewViewModel here, unlike
            // Prism, which appends only Model when the view name ends in View.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            // A missing view model type throws here, whereas Prism finds none and leaves the
            // DataContext unset.
            var viewModelType = viewType.Assembly.GetType(name, true);
            return _factory(viewModelType);
        }
    }

    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
                new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && d is FrameworkElement view)
            {
                view.DataContext = ViewModelLocationProvider.CreateViewModel(view.GetType());
            }
        }
    }
}
