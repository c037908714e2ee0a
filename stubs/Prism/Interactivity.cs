// Stand-in for System.Windows.Interactivity (brought by Prism.Wpf): event triggers attached to an
// element, whose actions run when the source object raises the named event. Triggers and actions
// are Freezables in a Freezable collection, so bindings on them see the element's DataContext.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under another name, so XAML adds to the collection that GetTriggers creates.
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public class TriggerCollection : FreezableCollection<EventTrigger>
    {
        public TriggerCollection()
        {
        }

        internal TriggerCollection(DependencyObject associatedObject)
        {
            ((INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                // Only added triggers are attached and none is detached on removal, while the
                // Blend SDK detaches them.
                foreach (EventTrigger trigger in e.NewItems ?? new EventTrigger[0])
                {
                    trigger.Attach(associatedObject);
                }
            };
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection();
    }

    public class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore() => new TriggerActionCollection();
    }

    [ContentProperty("Actions")]
    public class EventTrigger : Animatable
    {
        /// <summary>
        /// Only a set SourceObject is listened to; the Blend SDK falls back to the associated
        /// object when none is given.
        /// </summary>
        public static readonly DependencyProperty SourceObjectProperty =
            DependencyProperty.Register(nameof(SourceObject), typeof(object), typeof(EventTrigger),
                new PropertyMetadata(null, (d, e) => ((EventTrigger)d).Subscribe(e.OldValue, e.NewValue)));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private DependencyObject _associatedObject;

        public EventTrigger()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(Actions), typeof(TriggerActionCollection), typeof(EventTrigger), null);

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        /// <summary>
        /// A plain property read when SourceObject changes, so it must be set before it and later
        /// changes are not followed; the Blend SDK defaults it to Loaded.
        /// </summary>
        public string EventName { get; set; }

        internal void Attach(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
        }

        private void Subscribe(object oldSource, object newSource)
        {
            Delegate handler;
            if (oldSource != null)
            {
                var oldEvent = oldSource.GetType().GetEvent(EventName);
                handler = Delegate.CreateDelegate(oldEvent.EventHandlerType, this, OnEventMethod);
                oldEvent.RemoveEventHandler(oldSource, handler);
            }
            if (newSource != null)
            {
                var newEvent = newSource.GetType().GetEvent(EventName);
                handler = Delegate.CreateDelegate(newEvent.EventHandlerType, this, OnEventMethod);
                newEvent.AddEventHandler(newSource, handler);
            }
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
            {
                action.Run(_associatedObject, e);
            }
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction : Animatable
    {
        internal abstract void Run(DependencyObject associatedObject, object parameter);

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected abstract void Invoke(object parameter);

        internal override void Run(DependencyObject associatedObject, object parameter)
        {
            AssociatedObject = (T)associatedObject;
            Invoke(parameter);
        }
    }
}
