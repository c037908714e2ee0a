using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace LabelPrinter.Converters.EnumConverters
{
    /// <summary>
    /// Converts an enum value to its Czech caption, the text WPF shows for it in a combo box.
    /// </summary>
    public abstract class CaptionEnumConverter : EnumConverter
    {
        private readonly IDictionary<object, string> _captions;

        protected CaptionEnumConverter(Type type, IDictionary<object, string> captions) : base(type)
        {
            _captions = captions;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && _captions.TryGetValue(value, out var caption))
            {
                return caption;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
