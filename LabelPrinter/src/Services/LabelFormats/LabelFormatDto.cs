/*
 * Describes one sheet layout: the size of a single label, how many labels sit side by side
 * (WidthCount), the origin, and optional gaps between and beside labels.
 */
namespace LabelPrinter.Services.LabelFormats
{
    public class LabelFormatDto
    {
        public LabelFormatDto(string id, string name, double x, double y, double width, double height, int widthCount, 
            double? xMiddleOffset = null, double? yMiddleOffset = null, double? xSideOffset = null)
        {
            XSideOffset = xSideOffset;
            YMiddleOffset = yMiddleOffset;
            XMiddleOffset = xMiddleOffset;
            Y = y;
            X = x;
            WidthCount = widthCount;
            Id = id;
            Height = height;
            Width = width;
            Name = name;
        }

        public string Name { get; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        public string Id { get; }
        public int WidthCount { get; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double? XMiddleOffset { get; }
        public double? YMiddleOffset { get; }
        public double? XSideOffset { get; }

        /// <summary>
        /// Hack for to large prints resolution
        /// </summary>
        public void Correction(double width, double height)
        {
            // Grows the size by half of each given amount and moves the origin back by the same
            // half. For example, Correction(2, 4) on a 38x17 label at 0,0 gives 39x19 at -1,-2;
            // only this instance is changed.
            Width += width / 2;
            Height += height / 2;
            X -= width / 2;
            Y -= height / 2;
        }
    }
}
