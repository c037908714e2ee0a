/*
 * Checks the settings file and activation: loading without a file gives defaults and does not
 * create the file, saved values read back, a zero font size or blank font family falls back to the
 * defaults, and a refused activation, like a serial number written straight into the settings,
 * leaves the program not activated.
 */
using System.IO;
using LabelPrinter.Services.Activation;
using LabelPrinter.Services.Settings;
using Xunit;

namespace LabelPrinter.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void DefaultsWithoutAFileAndSavedValuesReadBack()
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SettingsProvider>();
                var settings = provider.LoadSettings();
                // Defaults with no file: no printer, no last page, size 12, Arial.
                Assert.Equal(new object[] { null, null, 12d, "Arial" },
                    new object[] { settings.DefaultPrinter, settings.LastPage, settings.FontSize, settings.FontFamily });
                Assert.False(File.Exists(module.SettingsFileName));

                provider.SaveSettings(new SettingsDto("Tiskárna", "Print", 20, "Courier New"));
                settings = provider.LoadSettings();
                Assert.Equal(new object[] { "Tiskárna", "Print", 20d, "Courier New" },
                    new object[] { settings.DefaultPrinter, settings.LastPage, settings.FontSize, settings.FontFamily });
            }
        }

        [Fact]
        public void MissingFontInTheFileFallsBackToTheDefaults()
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SettingsProvider>();
                // A zero size and a whitespace-only family are stored as given, so the fallback
                // must happen on load.
                provider.SaveSettings(new SettingsDto("Tiskárna", null, 0, " "));

                var settings = provider.LoadSettings();

                Assert.Equal(12d, settings.FontSize);
                Assert.Equal("Arial", settings.FontFamily);
                // Only the font values fall back; the printer from the file is kept.
                Assert.Equal("Tiskárna", settings.DefaultPrinter);
            }
        }

        [Fact]
        public void ActivationIsRefusedAndNothingIsSaved()
        {
            using (var module = new TestModule())
            {
                var activation = module.Resolve<IActivationService>();

                // The activation is refused for this number, and the refusal leaves no serial
                // number in the settings.
                Assert.False(activation.Activate("1234-5678"));

                Assert.False(activation.IsActivated);
                Assert.Null(module.Resolve<SettingsProvider>().LoadSettings().SerialNumber);
                // The version text carries the not-activated marker at its end.
                Assert.EndsWith("(neaktivováno)", activation.VersionText);
            }
        }

        [Fact]
        public void ASerialNumberWrittenIntoTheSettingsDoesNotActivate()
        {
            using (var module = new TestModule())
            {
                var provider = module.Resolve<SettingsProvider>();
                // Writing a serial number straight into the settings file is not enough for
                // IsActivated to report true.
                provider.SaveSettings(new SettingsDto(null, null, 12, "Arial") { SerialNumber = "1234-5678" });

                Assert.False(module.Resolve<IActivationService>().IsActivated);
            }
        }
    }
}
