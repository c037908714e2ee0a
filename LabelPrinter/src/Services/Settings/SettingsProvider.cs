/*
 * Stores the settings object as data-contract XML in the file named by the files provider. Loading
 * falls back to defaults when the file is missing and patches a zero font size or a blank font
 * family. Saving replaces the whole file.
 */
using LabelPrinter.Services.Files;
using Prism.Logging;
using System.IO;
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Settings
{
    public class SettingsProvider
    {
        private readonly IFilesProvider _filesProvider;
        private readonly ILoggerFacade _loggerFacade;

        public SettingsProvider(ILoggerFacade loggerFacade, IFilesProvider filesProvider)
        {
            _loggerFacade = loggerFacade;
            _filesProvider = filesProvider;
        }

        public SettingsDto LoadSettings()
        {
            _loggerFacade.Log("Načítám nastavení", Category.Debug, Priority.None);

            var ser = CreateDataContractSerializer();

            // With no file yet, the printer and page are null, the size is 12 and the family is
            // Arial.
            if (!File.Exists(_filesProvider.SettingsFileName))
            {
                return new SettingsDto(null, null, 12d, "Arial");
            }

            SettingsDto obj;
            // An unreadable or malformed file makes the FileStream or ReadObject throw to the
            // caller instead of returning defaults.
            using (var stream = new FileStream(_filesProvider.SettingsFileName, FileMode.Open))
            {
                obj = (SettingsDto)ser.ReadObject(stream);
                // A file without a font size element reads back as 0, which is not a usable size.
                if (obj.FontSize == 0d)
                {
                    obj.FontSize = 12;
                }
                if (string.IsNullOrWhiteSpace(obj.FontFamily))
                {
                    obj.FontFamily = "Arial";
                }
            }
            return obj;
        }

        public void SaveSettings(SettingsDto settings)
        {
            _loggerFacade.Log("Ukládám nastavení", Category.Debug, Priority.None);
            var ser = CreateDataContractSerializer();
            // FileMode.Create truncates an existing file, so the saved object replaces every
            // stored value.
            using (var stream = new FileStream(_filesProvider.SettingsFileName, FileMode.Create))
            {
                ser.WriteObject(stream, settings);
            }
        }

        private static DataContractSerializer CreateDataContractSerializer()
        {
            return new DataContractSerializer(typeof(SettingsDto));
        }
    }
}
