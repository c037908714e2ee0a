using LabelPrinter.Services.Activation;
using Prism.Mvvm;

namespace LabelPrinter.ViewModels
{
    /// <summary>
    /// The serial number typed into the activation dialog; the module hands it to the activation
    /// service.
    /// </summary>
    public class SerialNumberViewModel : BindableBase
    {
        private string _serialNumber;

        public SerialNumberViewModel(IActivationService activationService)
        {
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => SetProperty(ref _serialNumber, value);
        }
    }
}
