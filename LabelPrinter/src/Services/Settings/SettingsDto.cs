/*
 * The persisted user settings. The data-contract attributes fix the XML element order. The
 * constructor leaves SerialNumber null, and deserialization does not run the constructor, so its
 * arguments never shape loaded data.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Settings
{
    [DataContract(Namespace="https://www.labelvendor.example/")]
    public class SettingsDto
    {
        public SettingsDto(string defaultPrinter, string lastPage, double fontSize, string fontFamily)
        {
            FontFamily = fontFamily;

            FontSize = fontSize;
            LastPage = lastPage;
            DefaultPrinter = defaultPrinter;
        }

        [DataMember(Order = 1)]
        public string DefaultPrinter { get; set; }
        [DataMember(Order = 2)]
        public string LastPage { get; set; }
        [DataMember(Order = 3)]
        public double FontSize { get; set; }
        [DataMember(Order = 4)]
        public string FontFamily { get; set; }
        [DataMember(Order = 5)]
        public string SerialNumber { get; set; }
    }
}
