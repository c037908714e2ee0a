/*
 * Hosts the label module. OnStartup builds a Unity container, registers the event aggregator as
 * one shared instance, the region manager, a debug logger and a message box service, and lets
 * Prism resolve view models from the container. It then registers the window's four regions, wires
 * the shell's reactions to the module's events and shows the window. Last of all, it resolves and
 * initializes LabelPrinterModule.
 */
using System.Diagnostics;
using System.Windows;
using DevExpress.Xpf.Core;
using LabelPrinter;
using Prism.Events;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Regions;
using Shell.Interface.Constants;
using Shell.Interface.Events;
using Shell.Interface.Services;
using Unity;
using Unity.Lifetime;

namespace Shell
{
    /// <summary>
    /// The host's part for the module: the container, the services the module expects from its host,
    /// the window with the four regions, and the module's start.
    /// </summary>
    public partial class App : Application
    {
        private class DebugLogger : ILoggerFacade
        {
            public void Log(string message, Category category, Priority priority)
            {
                Debug.WriteLine($"{category} ({priority}): {message}");
            }
        }

        private class MessageBoxService : IMessageBoxService
        {
            public MessageBoxResult Show(string messageBoxText, string messageBoxCaption, MessageBoxButton button, MessageBoxImage image)
            {
                return DXMessageBox.Show(messageBoxText, messageBoxCaption, button, image);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var container = new UnityContainer();
            var regionManager = new RegionManager(container);
            // ContainerControlledLifetimeManager gives the whole app one aggregator, so publishers
            // and subscribers share the same events; the logger and message box service get a new
            // instance on each resolve.
            container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterType<ILoggerFacade, DebugLogger>();
            container.RegisterType<IMessageBoxService, MessageBoxService>();
            // View models that Prism locates are built by the container, so their constructor
            // dependencies are injected.
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => container.Resolve(type));

            var window = new MainWindow();
            regionManager.AddRegion(RegionNames.Toolbar, window.ToolbarRegion);
            regionManager.AddRegion(RegionNames.Navigation, window.NavigationRegion);
            regionManager.AddRegion(RegionNames.Content, window.ContentRegion);
            regionManager.AddRegion(RegionNames.StatusBar, window.StatusBarRegion);

            var eventAggregator = container.Resolve<IEventAggregator>();
            var messageBoxService = container.Resolve<IMessageBoxService>();
            // The error box shows the message, a line break, then the exception's message, which
            // becomes empty text when Ex is null.
            eventAggregator.GetEvent<HandledExceptionEvent>().Subscribe(args =>
                messageBoxService.Show(args.Message + "\n" + args.Ex?.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error));
            eventAggregator.GetEvent<LabelFileNameChangedEvent>().Subscribe(args => window.Title = "Tisk štítků - " + args.Caption);
            // Closing publishes SaveLayoutEvent, so the pages can store their grid layouts before
            // the window goes.
            window.Closing += (s, args) => eventAggregator.GetEvent<SaveLayoutEvent>().Publish();
            window.Show();

            container.Resolve<LabelPrinterModule>().Initialize();
        }
    }
}
