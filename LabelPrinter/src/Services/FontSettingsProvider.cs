/*
 * Supplies a fixed, ascending list of 46 font sizes from 3 to 144 for the settings dialog; the
 * step widens from 1 to 8 as sizes grow.
 */
namespace LabelPrinter.Services
{
    public class FontSettingsProvider
    {
        public double[] FontSizes { get; } =
        {
            3d, 4d, 5d, 6d, 7d, 8d , 9d, 10d, 11d, 12d,
            13d, 14d, 15d, 16d, 17d, 18d, 19d, 20d,
            22d, 24d, 26d, 28d, 30d,
            32d, 34d, 36d, 38d,
            40d, 44d, 48d, 52d, 56d,
            60d, 64d, 68d, 72d, 76d,
            80d, 88d, 96d,
            104d, 112d, 120d,
            128d, 136d, 144d,
        };
    }
}
