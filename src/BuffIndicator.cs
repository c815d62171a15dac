/*
 * Shows one BuffView per buff asset. AddBuff creates a view or reactivates the existing one,
 * Update ticks every view by frame time and drops finished ones, and OnDead removes all views.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuffIndicator : MonoBehaviour
{
    [SerializeField]
    private BuffView buffViewPrefab;

    [SerializeField]
    private Transform rootBuffView;
    
    
    /// <summary>
    /// Keyed by the buff asset, so adding a buff whose asset is already shown reactivates that view
    /// instead of creating a second one.
    /// </summary>
    private readonly Dictionary<ScriptableBuff, BuffView> _buffs = new Dictionary<ScriptableBuff, BuffView>();
    private void Update()
    {
        // Iterates a copy so that entries can be removed inside the loop.
        foreach (var buff in _buffs.Values.ToList())
        {
            buff.Tick(Time.deltaTime);
            if (buff.IsFinished)
            {
                _buffs.Remove(buff.Buff);
                Destroy(buff.gameObject);
            }
        }
    }

    public void AddBuff(TimedBuff buff)
    {
        if(_buffs.ContainsKey(buff.Buff))
        {
            _buffs[buff.Buff].Activate();
            return;
        }

        var buffView = Instantiate(buffViewPrefab, rootBuffView);
        buffView.Init(buff.Buff);
        _buffs.Add(buff.Buff, buffView);
        buffView.Activate();
    }

    public void OnDead()
    {
        foreach (var buff in _buffs.Values.ToList())
        {
            _buffs.Remove(buff.Buff);
            Destroy(buff.gameObject);
        }
    }
}
