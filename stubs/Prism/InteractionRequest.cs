// Stand-in for Prism.Wpf (Prism.Interactivity): interaction requests that view models raise and
// the popup action that shows them in a modal window.
using System;
using System.Windows;
using System.Windows.Interactivity;
using Prism.Interactivity.InteractionRequest;

namespace Prism.Interactivity.InteractionRequest
{
    public interface INotification
    {
        string Title { get; set; }
        object Content { get; set; }
    }

    public interface IConfirmation : INotification
    {
        bool Confirmed { get; set; }
    }

    public class Notification : INotification
    {
        public string Title { get; set; }
        public object Content { get; set; }
    }

    public class Confirmation : Notification, IConfirmation
    {
        public bool Confirmed { get; set; }
    }

    public interface IInteractionRequestAware
    {
        INotification Notification { get; set; }
        Action FinishInteraction { get; set; }
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public INotification Context { get; }
        public Action Callback { get; }
    }

    public class InteractionRequest<T> where T : INotification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        /// <summary>
        /// Whoever handles Raised calls back when the interaction ends.
        /// </summary>
        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback(context)));
        }
    }

    public class InteractionRequestTrigger : System.Windows.Interactivity.EventTrigger
    {
        public InteractionRequestTrigger()
        {
            EventName = "Raised";
        }
    }
}

namespace Prism.Interactivity
{
    /// <summary>
    /// Shows WindowContent (or the notification's content) in a modal window and runs the
    /// request's callback when the window closes.
    /// </summary>
    public class PopupWindowAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty WindowContentProperty =
            DependencyProperty.Register(nameof(WindowContent), typeof(FrameworkElement), typeof(PopupWindowAction));

        public FrameworkElement WindowContent
        {
            get => (FrameworkElement)GetValue(WindowContentProperty);
            set => SetValue(WindowContentProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            if (!(parameter is InteractionRequestedEventArgs args))
            {
                return;
            }

            var window = GetWindow(args.Context);
            window.Owner = Window.GetWindow(AssociatedObject);
            window.Closed += (s, e) =>
            {
                window.Content = null;
                args.Callback?.Invoke();
            };
            // Always modal; Prism's action has IsModal and shows the window modeless unless it is
            // set.
            window.ShowDialog();
        }

        protected virtual Window GetWindow(INotification notification)
        {
            var window = CreateWindow();
            window.Title = notification.Title;
            // Without WindowContent the content goes into a bare window with no buttons, so a
            // confirmation stays unconfirmed; Prism shows its default window with OK, and Cancel
            // for a confirmation.
            if (WindowContent == null)
            {
                window.Content = notification.Content;
                return window;
            }

            if (WindowContent.DataContext is IInteractionRequestAware aware)
            {
                aware.Notification = notification;
                aware.FinishInteraction = window.Close;
            }
            window.Content = WindowContent;
            return window;
        }

        protected virtual Window CreateWindow()
        {
            return new Window { SizeToContent = SizeToContent.WidthAndHeight };
        }
    }
}
