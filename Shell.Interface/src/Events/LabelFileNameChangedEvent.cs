/*
 * Prism event that announces a label file's new path and caption.
 */
using Prism.Events;

namespace Shell.Interface.Events
{
    public class LabelFileNameChangedEvent : PubSubEvent<LabelFileNameChangedEventArgs>
    {

    }
}
