namespace Events
{
    /// <summary>
    /// Receives the values raised by a BaseGameEvent it is registered with.
    /// </summary>
    public interface IGameEventListener<T>
    {
        void OnEventRaised(T item);
    }
}
