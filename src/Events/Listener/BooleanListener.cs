/*
 * Component relaying a BooleanEvent's bool into an Inspector-wired UnityBooleanEvent.
 */
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class BooleanListener : BaseGameEventListener<bool, BooleanEvent, UnityBooleanEvent>
    {
    }
}
