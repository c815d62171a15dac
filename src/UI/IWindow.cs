namespace UI
{
    /// <summary>
    /// Window that PauseManager tracks while it is enabled and closes on Escape.
    /// </summary>
    public interface IWindow
    {
        bool IsOpen();

        bool CanClose();

        void Close();

        void Open();
    }
}
