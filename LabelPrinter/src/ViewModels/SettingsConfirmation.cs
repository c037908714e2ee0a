using Prism.Interactivity.InteractionRequest;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// The default printer and font edited in the settings dialog.
    /// </summary>
    public class SettingsConfirmation : Confirmation
    {
        public string SelectedPrinter { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
    }
}
