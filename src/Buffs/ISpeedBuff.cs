namespace Buffs
{
    /// <summary>
    /// Entity whose move speed takes fractional modifiers keyed by id.
    /// </summary>
    public interface ISpeedBuff
    {
        void AddSpeedBuff(string guid, float speedIncrease);

        void DeleteSpeedBuff(string guid);
    }
}
