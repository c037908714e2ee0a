/*
 * Serializable text style for a caption: family name, size, bold and italic flags, and WPF
 * horizontal and vertical alignment.
 */
using System.Runtime.Serialization;
using System.Windows;

namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class FontSettingsDto
    {
        public FontSettingsDto(string fontFamily, double fontSize, bool fontBold, bool fontItalic,
            TextAlignment textAlignment, VerticalAlignment verticalAlignment)
        {
            VerticalAlignment = verticalAlignment;
            TextAlignment = textAlignment;
            FontItalic = fontItalic;
            FontBold = fontBold;
            FontSize = fontSize;
            FontFamily = fontFamily;
        }

        [DataMember(Order = 0)]
        public string FontFamily { get; private set; }

        /// <summary>
        /// Converted by ToUnits for the canvas and by ToPx at 180 dpi for printing, just like the
        /// layout values.
        /// </summary>
        [DataMember(Order = 1)]
        public double FontSize { get; private set; }

        [DataMember(Order = 2)]
        public bool FontBold { get; private set; }

        [DataMember(Order = 3)]
        public bool FontItalic { get; private set; }

        [DataMember(Order = 4)]
        public TextAlignment TextAlignment { get; private set; }

        [DataMember(Order = 5)]
        public VerticalAlignment VerticalAlignment { get; private set; }
    }
}
