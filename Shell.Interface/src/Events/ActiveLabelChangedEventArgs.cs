/*
 * Payload for the active-label event; it holds no data.
 */
namespace Shell.Interface.Events
{
    public class ActiveLabelChangedEventArgs
    {
        public ActiveLabelChangedEventArgs()
        {
        }
    }
}
