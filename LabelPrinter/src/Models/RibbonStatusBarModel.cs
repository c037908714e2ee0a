using Prism.Mvvm;

namespace LabelPrinter.Models
{
    /// <summary>
    /// Text the pages show on the right of the status bar.
    /// </summary>
    public class RibbonStatusBarModel : BindableBase
    {
        private string _rightText;

        public string RightText
        {
            get => _rightText;
            set => SetProperty(ref _rightText, value);
        }
    }
}
