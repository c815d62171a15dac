/*
 * Component relaying a StringEvent's string into an Inspector-wired UnityStringEvent.
 */
using Events.Event;
using Events.UnityEvent;

namespace Events.Listener
{
    public class StringListener : BaseGameEventListener<string, StringEvent, UnityStringEvent>
    {
    }
}
