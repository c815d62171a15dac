namespace SaveSystem
{
    /// <summary>
    /// Part of the game that writes its state to the save and reads it back.
    /// </summary>
    public interface ILifeSaveSystem
    {
        void Save();
        void Load();
    }
}
