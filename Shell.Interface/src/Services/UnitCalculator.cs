/*
 * Converts lengths between millimetres, 96-per-inch units, points and pixels, using 25.4 mm per
 * inch.
 */
using System;

namespace Shell.Interface.Services
{
    public class UnitCalculator
    {
        public double ToUnits(double mm) => mm / 25.4 * 96;
        public double ToMm(double units) => units * 25.4 / 96;
        public double PixelsToPoints(double pixels) => Math.Round(pixels * 0.75, 1);
        public double PointsToPixel(double points) => Math.Round(points * 96 / 72, 1);

        /// <summary>
        /// Truncates toward zero, so 10 mm at 300 dpi gives 118.
        /// </summary>
        public int ToPx(float mm, int dpi) => (int)(mm * dpi / 25.4f);
    }
}
