/*
 * Supplies Czech captions for the four TextAlignment values, so a bound combo box shows them;
 * CaptionEnumConverter falls back to EnumConverter otherwise.
 */
using System.Collections.Generic;
using System.Windows;

namespace LabelPrinter.Converters.EnumConverters
{
    public class TextAlignmentTypeConverter : CaptionEnumConverter
    {
        public TextAlignmentTypeConverter() : base(typeof(TextAlignment), new Dictionary<object, string>
        {
            { TextAlignment.Left, "Vlevo" },
            { TextAlignment.Right, "Vpravo" },
            { TextAlignment.Center, "Na střed" },
            { TextAlignment.Justify, "Do bloku" }
        })
        {
        }
    }
}
