/*
 * Component relaying a VoidEvent raise into an Inspector-wired UnityVoidEvent.
 */
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class VoidListener : BaseGameEventListener<Void, VoidEvent, UnityVoidEvent>
    {
    }
}
