/*
 * Serializable position and size of one label item relative to a single label, in the same units
 * as the label format and converted by UnitCalculator. The canvas preview adds the column offset
 * to X only.
 */
using System.Runtime.Serialization;

namespace LabelPrinter.Services.Labels
{
    [DataContract(Namespace = "https://www.labeldesk.example/")]
    public class LayoutSettingsDto
    {
        public LayoutSettingsDto(double x, double y, double width, double height)
        {
            Height = height;
            Width = width;
            Y = y;
            X = x;
        }

        [DataMember(Order = 0)]
        public double X { get; private set; }
        
        [DataMember(Order = 1)]
        public double Y { get; private set; }
        
        [DataMember(Order = 2)]
        public double Width { get; private set; }
        
        [DataMember(Order = 3)]
        public double Height { get; private set; }
    }
}
