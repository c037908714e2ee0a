/*
 * Nothing is cached. Each read of IsActivated loads the settings afresh and passes the stored
 * number to SerialNumberCheck. Activate saves a number only after that same check accepts it.
 */
using LabelPrinter.Services.Settings;
using Licensing;

namespace LabelPrinter.Services.Activation
{
    /// <summary>
    /// Keeps the serial number in the settings and asks the licence check about it each time.
    /// </summary>
    public class ActivationService : IActivationService
    {
        private readonly SettingsProvider _settingsProvider;

        public ActivationService(SettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider;
        }

        public bool IsActivated
        {
            get
            {
                var serialNumber = _settingsProvider.LoadSettings().SerialNumber;
                // A missing number counts as not activated, and the check is not called.
                return serialNumber != null && SerialNumberCheck.IsValid(serialNumber);
            }
        }

        /// <summary>
        /// Reads IsActivated again on each access, so the text reflects a later Activate.
        /// </summary>
        public string VersionText => $"Verze {GetType().Assembly.GetName().Version}" +
                                     (IsActivated ? " (aktivováno)" : " (neaktivováno)");

        public bool Activate(string serialNumber)
        {
            if (!SerialNumberCheck.IsValid(serialNumber))
            {
                return false;
            }

            // Settings are loaded just before the change, so the other stored values are written
            // back unchanged.
            var settings = _settingsProvider.LoadSettings();
            settings.SerialNumber = serialNumber;
            _settingsProvider.SaveSettings(settings);
            return true;
        }
    }
}
