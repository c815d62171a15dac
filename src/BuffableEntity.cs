/*
 * Holds one timed buff per buff asset for this object, ticks each buff every frame and drops the
 * finished ones. Every buff enters through AddBuff, including buffs restored from save data.
 * OnDead and MakeBuffsDataSave both disable and clear every buff, so saving also ends the buffs on
 * this object.
 */
using System.Collections.Generic;
using System.Linq;
using SaveSystem;
using UnityEngine;

public class BuffableEntity : MonoBehaviour
{
    private readonly Dictionary<ScriptableBuff, TimedBuff> _buffs = new Dictionary<ScriptableBuff, TimedBuff>();

    [SerializeField]
    private BuffIndicator buffIndicator;

    [SerializeField]
    private bool isNeedShowDebuff;

    private void Update()
    {
        // Loops over a copy because finished buffs are removed inside the loop, and removing
        // entries while enumerating the live Values would throw.
        foreach (var buff in _buffs.Values.ToList())
        {
            buff.Tick(Time.deltaTime);
            if (buff.IsFinished)
            {
                _buffs.Remove(buff.Buff);
            }
        }
    }

    public void AddBuff(TimedBuff buff)
    {
        Debug.Log("Добавлен Buff: " + buff.Buff.name);

        // A buff that is already present is reactivated in place and the passed instance is not
        // stored, so only one timer runs per buff asset.
        if (_buffs.ContainsKey(buff.Buff))
        {
            _buffs[buff.Buff].Activate();
        }
        else
        {
            _buffs.Add(buff.Buff, buff);

            buff.Activate();
        }

        if (buff.Buff.IsNeedShowBuff && isNeedShowDebuff)
        {
            buffIndicator.AddBuff(buff);
        }
    }

    public void OnDead()
    {
        foreach (var buff in _buffs.Values.ToList())
        {
            buff.Disable();
            _buffs.Remove(buff.Buff);
        }
    }

    public List<BuffData> MakeBuffsDataSave()
    {
        List<BuffData> buffsData = new List<BuffData>();
        foreach (var buff in _buffs.Values.ToList())
        {
            buffsData.Add(new BuffData()
            {
                duration = buff.RemainingDuration,
                guid = buff.Buff.GuidItem
            });

            buff.Disable();
            _buffs.Remove(buff.Buff);
        }

        return buffsData;
    }

    public void LoadFromBuffsData(List<BuffData> buffsData)
    {
        foreach (var buffData in buffsData)
        {
            ScriptableBuff savedBuff = DataBase.Instance.GetBuffByGuid(buffData.guid);

            // Guids the database does not know are skipped, so a buff asset that is no longer
            // listed drops out of the save instead of failing the load.
            if (savedBuff == null)
            {
                continue;
            }

            var timedBuff = savedBuff.InitializeBuff(gameObject);
            timedBuff.RemainingDuration = buffData.duration;
            AddBuff(timedBuff);
        }
    }
}
