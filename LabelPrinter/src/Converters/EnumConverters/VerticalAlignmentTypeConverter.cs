/*
 * Supplies Czech captions for the four VerticalAlignment values; values missing from this table,
 * or any target other than string, are handled by EnumConverter.
 */
using System.Collections.Generic;
using System.Windows;

namespace LabelPrinter.Converters.EnumConverters
{
    public class VerticalAlignmentTypeConverter : CaptionEnumConverter
    {
        public VerticalAlignmentTypeConverter() : base(typeof(VerticalAlignment), new Dictionary<object, string>
        {
            { VerticalAlignment.Top, "Nahoru" },
            { VerticalAlignment.Center, "Na střed" },
            { VerticalAlignment.Bottom, "Dolů" },
            { VerticalAlignment.Stretch, "Roztáhnout" }
        })
        {
        }
    }
}
