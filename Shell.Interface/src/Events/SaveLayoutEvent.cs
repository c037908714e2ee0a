/*
 * Prism event with no payload, published to trigger saving the layout.
 */
using Prism.Events;

namespace Shell.Interface.Events
{
    public class SaveLayoutEvent : PubSubEvent
    {
        
    }
}
