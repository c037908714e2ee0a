/*
 * Checks UnitCalculator's conversions against fixed pairs: millimetres and units both ways to six
 * decimals, pixels and points in both directions, and millimetres to whole pixels at a given dpi.
 */
using Shell.Interface.Services;
using Xunit;

namespace LabelPrinter.Tests
{
    public class UnitCalculatorTests
    {
        private readonly UnitCalculator _calculator = new UnitCalculator();

        [Fact]
        public void ConvertsBetweenMillimetresUnitsPointsAndPixels()
        {
            // 25.4 mm, one inch, is 96 units, and 16 pixels are 12 points, a ratio of 96 to 72.
            Assert.Equal(96, _calculator.ToUnits(25.4), 6);
            Assert.Equal(25.4, _calculator.ToMm(96), 6);
            Assert.Equal(12.0, _calculator.PixelsToPoints(16));
            Assert.Equal(16.0, _calculator.PointsToPixel(12));
            // Truncated toward zero, not rounded: 118.11 px.
            Assert.Equal(118, _calculator.ToPx(10, 300));
        }
    }
}
