/*
 * Checks the navigation and settings view models without WPF: the side bar's navigate command is
 * traced through a recording region manager and the saved last page, the settings dialog is
 * answered through its interaction request, and the print page's status bar text and the settings
 * dialog's printer fallback are checked directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LabelPrinter.Models;
using LabelPrinter.Services.Clients;
using LabelPrinter.Services.LabelFormats;
using LabelPrinter.Services.Labels;
using LabelPrinter.Services.Settings;
using LabelPrinter.ViewModels;
using Prism.Events;
using Prism.Regions;
using Unity;
using Xunit;

namespace LabelPrinter.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Records each request as region/source instead of switching views, so the tests can see
        /// what the view models asked for.
        /// </summary>
        private class RecordingRegionManager : IRegionManager
        {
            public readonly List<string> Requests = new List<string>();

            public IRegionManager RegisterViewWithRegion(string regionName, Type viewType) => this;

            public void RequestNavigate(string regionName, string source) => Requests.Add(regionName + "/" + source);
        }

        [Fact]
        public void SideBarSavesThePageAsLastPageAndNavigatesToIt()
        {
            using (var module = new TestModule())
            {
                var regionManager = new RecordingRegionManager();
                // Registered before the side bar view model is resolved, so that view model
                // receives the recorder.
                module.Container.RegisterInstance<IRegionManager>(regionManager);
                var provider = module.Resolve<SettingsProvider>();
                // Saved first so the test can show that storing the last page keeps the other
                // settings, such as the default printer.
                provider.SaveSettings(new SettingsDto("Tiskárna", null, 14, "Arial"));

                module.Resolve<SideBarNavigationViewModel>().NavigateCommand.Execute("ClientManagement");

                Assert.Equal(new[] { "Content/ClientManagement" }, regionManager.Requests);
                var settings = provider.LoadSettings();
                Assert.Equal("ClientManagement", settings.LastPage);
                Assert.Equal("Tiskárna", settings.DefaultPrinter);
            }
        }

        /// <summary>
        /// OK stores all three edited values, cancel keeps the old ones, and the saved last page
        /// survives in both cases.
        /// </summary>
        [Theory]
        [InlineData(true, "Nová", 20d, "Courier New")]
        [InlineData(false, "Stará", 14d, "Arial")]
        public void SettingsAreSavedOnOkOnly(bool confirmed, string printer, double fontSize, string fontFamily)
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SettingsProvider>();
                provider.SaveSettings(new SettingsDto("Stará", "Print", 14, "Arial"));
                var viewModel = module.Resolve<RibbonNavigationViewModel>();
                string shownPrinter = null;
                // Stands in for the settings dialog: notes which printer it was opened with, edits
                // every field, answers with the theory's choice and runs the callback.
                viewModel.SettingsRequest.Raised += (s, e) =>
                {
                    var shown = (SettingsConfirmation)e.Context;
                    shownPrinter = shown.SelectedPrinter;
                    shown.SelectedPrinter = "Nová";
                    shown.FontSize = 20;
                    shown.FontFamily = "Courier New";
                    shown.Confirmed = confirmed;
                    e.Callback();
                };

                viewModel.SettingsCommand.Execute(null);

                // The dialog is filled from the saved settings before the user edits it.
                Assert.Equal("Stará", shownPrinter);
                var settings = provider.LoadSettings();
                Assert.Equal(new object[] { printer, fontSize, fontFamily, "Print" },
                    new object[] { settings.DefaultPrinter, settings.FontSize, settings.FontFamily, settings.LastPage });
            }
        }

        [Fact]
        public void ThePrintPageShowsThePrinterInTheStatusBarOnlyWhileOpen()
        {
            using (var module = new TestModule())
            {
                module.Resolve<SettingsProvider>().SaveSettings(new SettingsDto("Tiskárna 1", "Print", 14, "Arial"));
                var statusBar = module.Resolve<RibbonStatusBarModel>();
                // The preview, the printer and the message box need WPF, which Mono lacks.
                var viewModel = new PrintViewModel(module.Resolve<LabelsManager>(), module.Resolve<ClientsRepository>(),
                    module.Resolve<ClientFactory>(), module.Resolve<SettingsProvider>(), null, null,
                    module.Resolve<LabelFormatProvider>(), statusBar, null, module.Resolve<IEventAggregator>(), module);

                viewModel.OnNavigatedTo(null);
                // Arriving shows the saved default printer after a fixed prefix; leaving clears
                // the text to null.
                Assert.Equal("Tiskárna: Tiskárna 1", statusBar.RightText);

                viewModel.OnNavigatedFrom(null);
                Assert.Null(statusBar.RightText);
            }
        }

        [Fact]
        public void SettingsDialogFallsBackToTheFirstInstalledPrinter()
        {
            using (var module = new TestModule())
            {
                var viewModel = module.Resolve<SettingsViewModel>();
                // A printer name that is not installed, to force the fallback.
                var confirmation = new SettingsConfirmation { SelectedPrinter = "Neexistující tiskárna", FontSize = 16, FontFamily = "Arial" };

                viewModel.Notification = confirmation;

                // Falls back to the first installed printer; on a machine with no printers
                // FirstOrDefault is null on both sides, so the test still holds.
                Assert.Equal(viewModel.AvailablePrinters.FirstOrDefault(), viewModel.SelectedPrinter);
                // The fallback is written back into the confirmation as well as shown.
                Assert.Equal(viewModel.AvailablePrinters.FirstOrDefault(), confirmation.SelectedPrinter);
                Assert.Equal(16d, viewModel.FontSize);

                // Edits made on the view model go straight into the confirmation the dialog
                // returns.
                viewModel.FontFamily = "Courier New";
                Assert.Equal("Courier New", confirmation.FontFamily);
            }
        }
    }
}
