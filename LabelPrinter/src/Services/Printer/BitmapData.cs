/*
 * Carries a monochrome image as a flat BitArray of dark-dot flags, stored row by row, plus its
 * pixel height and width.
 */
using System.Collections;

namespace LabelPrinter.Services.Printer
{
    public class BitmapData
    {
        public BitmapData(BitArray dots, int height, int width)
        {
            Dots = dots;
            Height = height;
            Width = width;
        }

        public BitArray Dots { get; }
        public int Height { get; }
        public int Width { get; }
    }
}
