namespace Enum
{
    /// <summary>
    /// Key of a scene-unique object registered in ObjectInstance.
    /// </summary>
    public enum ObjectInstanceEnum
    {
        MainCamera,
        Gitare,
    }
}
