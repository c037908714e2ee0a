/*
 * A Prism trigger action that answers a Confirmation request with a DXMessageBox OK/Cancel
 * question. Parameters that are not InteractionRequestedEventArgs are ignored. Confirmed is true
 * only for OK, and the callback runs after it is set.
 */
using DevExpress.Xpf.Core;
using Prism.Interactivity.InteractionRequest;
using System.Windows;
using System.Windows.Interactivity;

namespace LabelPrinter.Services.Prism
{
    public class MessageBoxNotificationAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            if (!(parameter is InteractionRequestedEventArgs args))
            {
                return;
            }

            var context = (Confirmation)args.Context;
            var result = DXMessageBox.Show(context.Content.ToString(), context.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            context.Confirmed = (result == MessageBoxResult.OK);
            args.Callback();
        }
    }
}
