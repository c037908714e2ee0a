/*
 * Confirmation that also exposes IsValid and raises property-change notifications.
 */
using Prism.Interactivity.InteractionRequest;
using System.ComponentModel;

namespace Shell.Interface.Services
{
    public interface IConfirmationValidation: IConfirmation, INotifyPropertyChanged
    {
        bool IsValid { get; set; }
    }
}
