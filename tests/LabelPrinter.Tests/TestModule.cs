/*
 * Joins the module's services in a Unity container the way the module and its host do, with the
 * test object itself serving as files provider and logger and every file kept in a fresh temporary
 * folder removed on Dispose; tests create one per test in a using block and resolve services
 * through it.
 */
using System;
using System.IO;
using LabelPrinter.Models;
using LabelPrinter.Services.Activation;
using LabelPrinter.Services.Files;
using Prism.Events;
using Prism.Logging;
using Unity;
using Unity.Lifetime;

namespace LabelPrinter.Tests
{
    /// <summary>
    /// The module's services joined in a container as the module and its host join them, with the
    /// files in a temporary folder of their own.
    /// </summary>
    public sealed class TestModule : IFilesProvider, ILoggerFacade, IDisposable
    {
        public TestModule()
        {
            // A new GUID per instance gives each test its own folder, so tests never see each
            // other's files.
            Folder = Path.Combine(Path.GetTempPath(), "LabelPrinterTests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            // The instance itself serves as files provider and logger, so every file path below
            // points into its folder.
            Container.RegisterInstance<IFilesProvider>(this);
            Container.RegisterInstance<ILoggerFacade>(this);
            // Registered as singletons so separately resolved services and tests share one event
            // aggregator and one status bar model; the activation service is created anew on each
            // resolve.
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Container.RegisterType<RibbonStatusBarModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IActivationService, ActivationService>();
        }

        public UnityContainer Container { get; } = new UnityContainer();

        public T Resolve<T>() => Container.Resolve<T>();

        public string Folder { get; }

        public string ClientsFileName => Path.Combine(Folder, "Clients.xml");
        public string SettingsFileName => Path.Combine(Folder, "Settings.xml");
        /// <summary>
        /// Labels and pictures share the test folder itself.
        /// </summary>
        public string LabelsFolder => Folder;
        public string PicturesFolder => Folder;
        public string ClientsGridLayoutFileName => Path.Combine(Folder, "ClientGridLayout.xml");
        public string ClientsSelectGridLayoutFileName => Path.Combine(Folder, "ClientSelectGridLayout.xml");

        /// <summary>
        /// Log messages are discarded.
        /// </summary>
        public void Log(string message, Category category, Priority priority)
        {
        }

        public void Dispose()
        {
            // Removes the folder with everything written into it.
            Directory.Delete(Folder, true);
        }
    }
}
