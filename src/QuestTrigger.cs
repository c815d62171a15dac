/*
 * Raises onTriggerEnter when a 2D collider enters. In plain mode every entry raises it; in
 * bandits-quest mode it fires once, for the player or a bandit warrior, and in first-act-boss mode
 * once, for an enemy or the player.
 */
using Events.Event;
using UnityEngine;

public class QuestTrigger : MonoBehaviour
{
    /// <summary>
    /// Cleared after the first qualifying entry, so both special modes fire at most once per
    /// object.
    /// </summary>
    private bool _isOnceWorking = true;
    private bool _isPlayerTrigger;
    private bool _isBanditTauntTrigger;
    private bool _isEnemyTrigger;
    [SerializeField] private VoidEvent onTriggerEnter;
    [SerializeField] private bool isFromBanditsQuest;
    [SerializeField] private bool isFromFirstActBoss;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Checks run in order, so an object carrying both PlayerInstance and WarriorCore counts
        // only as the player.
        if (col.TryGetComponent(out PlayerInstance _))
        {
            _isPlayerTrigger = true;
        } else if (col.TryGetComponent(out Quests.BanditsQuest.WarriorCore _))
        {
            _isBanditTauntTrigger = true;
        } else if (col.TryGetComponent(out EnemyCore _))
        {
            _isEnemyTrigger = true;
        }

        // If both mode flags are set, bandits-quest mode takes priority.
        if (isFromBanditsQuest)
        {
            FromBanditsQuest();
        } else if (isFromFirstActBoss)
        {
            FromFirstActBoss();
        } else
        {
            onTriggerEnter.Raise();
        }
    }

    void FromBanditsQuest()
    {
        if (_isOnceWorking)
        {
            if (_isPlayerTrigger || _isBanditTauntTrigger)
            {
                _isOnceWorking = false;
                onTriggerEnter.Raise();
            }
        }
    }

    void FromFirstActBoss()
    {
        if (_isOnceWorking)
        {
            if (_isEnemyTrigger || _isPlayerTrigger)
            {
                _isOnceWorking = false;
                onTriggerEnter.Raise();
            }
        }
    }
}
