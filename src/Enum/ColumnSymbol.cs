namespace Enum
{
    /// <summary>
    /// Face symbol of a puzzle column; the value is the animator state index.
    /// </summary>
    public enum ColumnSymbol
    {
    }
}
