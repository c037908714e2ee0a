using System.Windows.Controls;

namespace LabelPrinter.ViewModels
{
    public interface IPrintView
    {
        /// <summary>
        /// Where the chosen label is previewed.
        /// </summary>
        Canvas Canvas { get; }

        void SaveLayout(string fileName);
    }
}
