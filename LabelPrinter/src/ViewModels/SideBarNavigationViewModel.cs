/*
 * Navigates the main content region to the view named by the command parameter and records that
 * name as the last page in the settings file.
 */
using LabelPrinter.Services;
using LabelPrinter.Services.Settings;
using Prism.Commands;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Regions;
using Shell.Interface.Constants;
using System.Windows.Input;

namespace LabelPrinter.ViewModels
{
    public class SideBarNavigationViewModel : BindableBase
    {
        private readonly SettingsProvider _settingsProvider;
        private readonly IRegionManager _regionManager;
        private readonly ILoggerFacade _loggerFacade;

        public SideBarNavigationViewModel(IRegionManager regionManager,
                                          SettingsProvider settingsProvider,
                                          ILoggerFacade loggerFacade)
        {
            _loggerFacade = loggerFacade;
            _settingsProvider = settingsProvider;
            _regionManager = regionManager;

            NavigateCommand = new DelegateCommand<string>((item) =>
            {
                _loggerFacade.Log($"Navigace na {item}", Category.Debug, Priority.Low);
                // Settings are read, changed and saved in full on every navigation, and the save
                // happens before the navigation request. A missing file yields defaults, so the
                // first navigation creates the file.
                var settings = _settingsProvider.LoadSettings();
                settings.LastPage = item;
                _settingsProvider.SaveSettings(settings);
                _regionManager.RequestNavigate(RegionNames.Content, item);
            });
        }

        public ICommand NavigateCommand { get; }
    }
}
