/*
 * Component relaying an IntEvent's int into an Inspector-wired UnityIntEvent.
 */
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class IntListener : BaseGameEventListener<int, IntEvent, UnityIntEvent>
    {
    }
}
