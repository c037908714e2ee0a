/*
 * Prism popup action that shows interaction-request content in a non-resizable DevExpress dialog
 * sized to its content. GetWindow stores the incoming notification, and CreateWindow then uses it
 * to wire the default button. Pressing that button marks a Confirmation as confirmed. If the
 * notification implements IConfirmationValidation, the button stays disabled until IsValid is
 * true. The MessageBoxButton property picks which buttons the dialog shows.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Prism.Interactivity;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;

namespace Shell.Interface.Services
{
    public class DialogPopupWindowAction : PopupWindowAction
    {
        public static readonly DependencyProperty MessageBoxButtonProperty =
            DependencyProperty.Register(
                nameof(MessageBoxButton),
                typeof(MessageBoxButton),
                typeof(DialogPopupWindowAction),
                new PropertyMetadata(MessageBoxButton.OK, OnMessageBoxButtonChanged));

        /// <summary>
        /// Set by GetWindow. The execute lambda reads this field at click time, while validation is
        /// captured once when the window is created.
        /// </summary>
        private Prism.Interactivity.InteractionRequest.INotification _notification;

        protected override Window CreateWindow()
        {
            var dialogWindow = new DevExpress.Xpf.Core.DXDialogWindow("okno",
                MessageBoxButton,
                MessageBoxResult.OK, MessageBoxResult.Cancel);
            dialogWindow.ResizeMode = ResizeMode.NoResize;
            dialogWindow.SizeToContent = SizeToContent.WidthAndHeight;
            // Bindings read and write numbers in the user's culture, not WPF's default en-US.
            dialogWindow.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);

            // Only the default button is given a command here; the other buttons are left as the
            // dialog built them.
            foreach (UICommand item in dialogWindow.CommandsSource)
            {
                if (item.IsDefault)
                {
                    var validation = _notification as IConfirmationValidation;
                    Prism.Commands.DelegateCommand command = new Prism.Commands.DelegateCommand(() =>
                        {
                            if (_notification is Prism.Interactivity.InteractionRequest.Confirmation confirmation)
                            {
                                confirmation.Confirmed = true;
                            }
                        }
                        , ()=>validation == null || validation.IsValid);
                    item.Command = command;
                    if (validation != null)
                    {
                        // CanExecute is re-queried only when IsValid changes, so the button
                        // enables or disables as validation flips.
                        validation.PropertyChanged += (o, p) =>
                        {
                            if (p.PropertyName == nameof(validation.IsValid))
                            {
                                command.RaiseCanExecuteChanged();
                            }
                        };
                    }
                }
            }
            dialogWindow.Closed += Window_Closed;
            return dialogWindow;
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
        }

        protected override Window GetWindow(Prism.Interactivity.InteractionRequest.INotification notification)
        {
            // Stored before the base call, which builds the window through CreateWindow.
            _notification = notification;
            return base.GetWindow(notification);
        }


        /// <summary>
        /// Static callback required by the dependency property; it forwards the typed old and new
        /// values to the instance hook.
        /// </summary>
        private static void OnMessageBoxButtonChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var popupWindowAction = o as DialogPopupWindowAction;
            popupWindowAction?.OnMessageBoxButtonChanged((MessageBoxButton) e.OldValue,
                (MessageBoxButton) e.NewValue);
        }

        /// <summary>
        /// Does nothing here; subclasses can override it to react to a change of button set.
        /// </summary>
        protected virtual void OnMessageBoxButtonChanged(MessageBoxButton oldValue, MessageBoxButton newValue)
        {            
        }

        public MessageBoxButton MessageBoxButton
        {
            get { return (MessageBoxButton) GetValue(MessageBoxButtonProperty); }
            set { SetValue(MessageBoxButtonProperty, value); }
        }
    }
}
