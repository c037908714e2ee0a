/*
 * Abstraction for showing a message box and returning the user's chosen result.
 */
using System.Windows;

namespace Shell.Interface.Services
{
    public interface IMessageBoxService
    {
        MessageBoxResult Show(string messageBoxText,
            string messageBoxCaption,
            MessageBoxButton button,
            MessageBoxImage image);
    }
}
