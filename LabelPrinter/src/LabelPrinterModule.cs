/*
 * Prism module setup: it attaches custom type converters to two WPF alignment enums, registers
 * services and views with the Unity container and the region manager, reopens the last saved
 * content page, and then checks activation. Everything is registered before anything is resolved,
 * because SettingsProvider and IActivationService are resolved later in this same method. If the
 * app is not activated, a serial-number dialog is shown modally. A successful activation shows a
 * confirmation, starts a new process from the app's executable and shuts the current one down.
 */
using System.Windows;
using System.ComponentModel;
using Prism.Regions;
using Prism.Modularity;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using LabelPrinter;
using LabelPrinter.ViewModels;
using LabelPrinter.Views;
using LabelPrinter.Converters.EnumConverters;
using LabelPrinter.Models;
using System.Windows.Controls;
using LabelPrinter.Services.Settings;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.Files;
using Shell.Interface;
using Constants = Shell.Interface.Constants;
using System.Diagnostics;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.Activation;
using Shell.Interface.Services;

namespace LabelPrinter
{
  public class LabelPrinterModule : IModule
  {
    IRegionManager _regionManager;
    IUnityContainer _container;

    /// <summary>
    /// Keeps the container and region manager that are passed in, so Initialize can use them for
    /// registration, resolution and navigation.
    /// </summary>
    public LabelPrinterModule(IUnityContainer container, IRegionManager regionManager)
    {
      _container = container;
      _regionManager = regionManager;
    }

    public void Initialize()
    {
      // TypeDescriptor.AddAttributes adds these converters at runtime, so
      // TypeDescriptor.GetConverter returns them for these enum types across the process.
      TypeDescriptor.AddAttributes(typeof(VerticalAlignment), new TypeConverterAttribute(typeof(VerticalAlignmentTypeConverter)));
      TypeDescriptor.AddAttributes(typeof(TextAlignment), new TypeConverterAttribute(typeof(TextAlignmentTypeConverter)));

      // ContainerControlledLifetimeManager makes a type a container singleton, so
      // RibbonStatusBarModel, ActiveFileNameModel and LabelsManager are each shared by every
      // resolver. Types registered without it get a new instance on each resolve.
      _container.RegisterType<RibbonStatusBarModel>(new ContainerControlledLifetimeManager());
      _container.RegisterType<IFilesProvider, FilesProvider>();
      _container.RegisterType<ClientsRepository>();
      _container.RegisterType<SettingsProvider>();
      _container.RegisterType<ActiveFileNameModel>(new ContainerControlledLifetimeManager());
      _container.RegisterType<LabelsManager>(new ContainerControlledLifetimeManager());
      _container.RegisterType<IActivationService, ActivationService>();

      // Only these three views are registered here as navigation targets, so a saved LastPage must
      // name one of them for the navigation below to find a view.
      _container.RegisterTypeForNavigation<Print>();
      _container.RegisterTypeForNavigation<LabelDesigner>();
      _container.RegisterTypeForNavigation<ClientManagement>();

      // These views are attached to their regions by type, so they are created whenever the named
      // regions appear in the shell.
      _regionManager.RegisterViewWithRegion(Constants.RegionNames.Toolbar, typeof(RibbonNavigation));
      _regionManager.RegisterViewWithRegion(Constants.RegionNames.Navigation, typeof(SideBarNavigation));
      _regionManager.RegisterViewWithRegion(Constants.RegionNames.StatusBar, typeof(RibbonStatusBar));

      var settings = _container.Resolve<SettingsProvider>().LoadSettings();
      // When no page was saved, no navigation happens and the Content region keeps whatever it
      // already shows.
      if (settings.LastPage != null)
      {
        _regionManager.RequestNavigate(Constants.RegionNames.Content, settings.LastPage);
      }

      var provider = _container.Resolve<IActivationService>();
      // If the dialog is cancelled, the serial is blank or whitespace, or Activate returns false,
      // nothing is reported and startup simply continues.
      if (!provider.IsActivated)
      {
        var view = new SerialNumberWindow();
        var viewModel = new SerialNumberViewModel(provider);
        view.DataContext = viewModel;
        if (view.ShowDialog() == true)
        {
          if (!string.IsNullOrWhiteSpace(viewModel.SerialNumber))
          {
            if (provider.Activate(viewModel.SerialNumber))
            {
              _container.Resolve<IMessageBoxService>().Show("Děkuje za aktivaci aplikace! Pro dokončení aktivace bude proveden restart aplikace.", "Aktivace aplikace", MessageBoxButton.OK, MessageBoxImage.Information);
              // Activation is completed by a restart: a new process is launched from the assembly
              // location and the running instance is then shut down.
              Process.Start(Application.ResourceAssembly.Location);
              Application.Current.Shutdown();
            }
          }
        }
      }
    }
  }
}
