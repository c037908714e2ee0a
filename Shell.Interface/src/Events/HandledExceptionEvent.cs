/*
 * Prism event that carries a handled exception together with a message.
 */
using Prism.Events;

namespace Shell.Interface.Events
{
    public class HandledExceptionEvent : PubSubEvent<HandledExceptionEventArgs>
    {
        
    }
}
