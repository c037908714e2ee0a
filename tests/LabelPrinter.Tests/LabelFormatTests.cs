/*
 * Checks that a correction changes only the label format object it is made on, leaving the
 * provider's list untouched.
 */
using System.Linq;
using LabelPrinter.Services.LabelFormats;
using Xunit;

namespace LabelPrinter.Tests
{
    public class LabelFormatTests
    {
        [Fact]
        public void ACorrectionChangesOnlyTheFormatItWasMadeOn()
        {
            var provider = new LabelFormatProvider();
            var format = provider.AvailableLabelFormats.Single(f => f.Id == "2x38x14");

            // A correction of (2, 4) turns width 38 and height 14 into 39 and 16, and sets X and Y
            // to -1 and -2.
            format.Correction(2, 4);

            Assert.Equal(new[] { 39d, 16d, -1d, -2d }, new[] { format.Width, format.Height, format.X, format.Y });
            // A fresh lookup still has the original size and offsets, so the correction did not
            // reach the provider's own formats.
            var again = provider.AvailableLabelFormats.Single(f => f.Id == "2x38x14");
            Assert.Equal(new double?[] { 38, 14, 3, 3, 0 }, new[] { again.Width, again.Height, again.XMiddleOffset, again.YMiddleOffset, again.XSideOffset });
        }
    }
}
