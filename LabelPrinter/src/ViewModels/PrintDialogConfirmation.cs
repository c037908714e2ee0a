using System.ComponentModel;
using Prism.Interactivity.InteractionRequest;
using Shell.Interface.Services;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// The feed and the corrections chosen in the print dialog, in millimetres; OK is enabled only
    /// while IsValid.
    /// </summary>
    public class PrintDialogConfirmation : Confirmation, IConfirmationValidation
    {
        private bool _isValid;

        public event PropertyChangedEventHandler PropertyChanged;

        public decimal Offset { get; set; }
        public decimal DefaultOffset { get; set; }
        public decimal CorrectionX { get; set; }
        public decimal CorrectionY { get; set; }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                if (_isValid != value)
                {
                    _isValid = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
                }
            }
        }
    }
}
