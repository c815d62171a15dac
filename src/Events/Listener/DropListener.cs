/*
 * Component relaying a DropEvent's payload into an Inspector-wired UnityDropEvent.
 */
using Element;
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class DropListener : BaseGameEventListener<DropEntity, DropEvent, UnityDropEvent>
    {
    }
}
