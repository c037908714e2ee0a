/*
 * Backs the toolbar's settings and about buttons through Prism interaction requests. The settings
 * are loaded once when the dialog opens and copied into a SettingsConfirmation. Only on
 * confirmation are the three edited values written back onto that same settings object and saved,
 * so the other stored values, such as the serial number, are kept.
 */
using LabelPrinter.Services.Settings;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// The toolbar: the settings dialog, whose OK saves the default printer and font, and the
    /// about dialog.
    /// </summary>
    public class RibbonNavigationViewModel : BindableBase
    {
        private readonly SettingsProvider _settingsProvider;

        public RibbonNavigationViewModel(SettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider;
            SettingsRequest = new InteractionRequest<SettingsConfirmation>();
            AboutRequest = new InteractionRequest<Notification>();
            SettingsCommand = new DelegateCommand(ShowSettings);
            // The about dialog returns nothing to act on, so its callback is empty.
            AboutCommand = new DelegateCommand(() => AboutRequest.Raise(new Notification { Title = "O aplikaci" }, n => { }));
        }

        public InteractionRequest<SettingsConfirmation> SettingsRequest { get; }

        public InteractionRequest<Notification> AboutRequest { get; }

        public DelegateCommand SettingsCommand { get; }

        public DelegateCommand AboutCommand { get; }

        private void ShowSettings()
        {
            var settings = _settingsProvider.LoadSettings();
            SettingsRequest.Raise(new SettingsConfirmation
            {
                Title = "Nastavení",
                SelectedPrinter = settings.DefaultPrinter,
                FontSize = settings.FontSize,
                FontFamily = settings.FontFamily
            }, confirmation =>
            {
                if (!confirmation.Confirmed)
                {
                    return;
                }

                // Edited values are copied only after OK; a cancelled dialog leaves the stored
                // settings untouched.
                settings.DefaultPrinter = confirmation.SelectedPrinter;
                settings.FontSize = confirmation.FontSize;
                settings.FontFamily = confirmation.FontFamily;
                _settingsProvider.SaveSettings(settings);
            });
        }
    }
}
