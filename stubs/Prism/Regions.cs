// Stand-in for Prism.Wpf (Prism.Regions): named regions that the host gives as content controls,
// views placed into them, and navigation between the views registered for navigation.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        void RequestNavigate(string regionName, string source);
    }

    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    /// <summary>
    /// Empty in this stub, so view models get no target or parameters, unlike Prism, whose context
    /// carries the navigation Uri and its parameters.
    /// </summary>
    public class NavigationContext
    {
    }

    public class RegionManager : IRegionManager
    {
        private readonly IUnityContainer _container;
        private readonly Dictionary<string, ContentControl> _regions = new Dictionary<string, ContentControl>();
        private readonly Dictionary<string, FrameworkElement> _views = new Dictionary<string, FrameworkElement>();

        public RegionManager(IUnityContainer container)
        {
            _container = container;
        }

        public void AddRegion(string regionName, ContentControl host)
        {
            _regions.Add(regionName, host);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            // Throws when the region was not added first and creates the view at once, whereas
            // Prism records the registration and creates the view when the region appears.
            _regions[regionName].Content = _container.Resolve(viewType);
            return this;
        }

        /// <summary>
        /// Reuses the view shown before under the same name when its view model agrees, lets the
        /// current view model stop the navigation, then tells both view models.
        /// </summary>
        public void RequestNavigate(string regionName, string source)
        {
            var region = _regions[regionName];
            var context = new NavigationContext();
            var key = regionName + "/" + source;
            if (!_views.TryGetValue(key, out var view)
                || (view.DataContext is INavigationAware reused && !reused.IsNavigationTarget(context)))
            {
                view = (FrameworkElement)_container.Resolve<object>(source);
                _views[key] = view;
            }

            var current = (region.Content as FrameworkElement)?.DataContext;
            Action<bool> navigate = confirmed =>
            {
                if (!confirmed)
                {
                    return;
                }
                (current as INavigationAware)?.OnNavigatedFrom(context);
                region.Content = view;
                (view.DataContext as INavigationAware)?.OnNavigatedTo(context);
            };

            if (current is IConfirmNavigationRequest confirm && region.Content != view)
            {
                confirm.ConfirmNavigationRequest(context, navigate);
            }
            else
            {
                navigate(true);
            }
        }
    }
}
