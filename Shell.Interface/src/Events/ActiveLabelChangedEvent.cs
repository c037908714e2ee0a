/*
 * Prism event raised when the active label changes, with an empty payload.
 */
using Prism.Events;

namespace Shell.Interface.Events
{
    public class ActiveLabelChangedEvent : PubSubEvent<ActiveLabelChangedEventArgs>
    {
    }
}
