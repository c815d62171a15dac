/*
 * Runs a bandit battle and its aftermath. Fight waits timeBeforeStart, raises onNextWave, spawns
 * currentCountEnemy random enemies 0.3 s apart at spawnPosition, then checks once a second until
 * every tracked enemy is dead and raises onAllEnemyDie. GoToPortal enables the teleport and sends
 * each helper to its matching position near the portal; BattleEnd respawns the warrior on each
 * helper. Both loops step through positionsNearPortal and use the same index into navMeshHelpers,
 * so that list needs at least as many entries as there are positions.
 */
using System.Collections;
using System.Collections.Generic;
using Events.Event;
using UnityEngine;

public class QuestBanditsController : MonoBehaviour
{
    [Header("Отступление")]
    [SerializeField] private List<Transform> positionsNearPortal = new();
    [SerializeField] private List<NavMeshHelper> navMeshHelpers = new();
    /// <summary>
    /// Filled by every Fight call and never cleared here, so a later wave also waits on enemies
    /// from earlier waves.
    /// </summary>
    [SerializeField] private List<EnemyCore> spawnedEnemies = new();
    [SerializeField] private Transform spawnPosition;
    [SerializeField] private ObjectRandomizer enemyRandomizer;
    [SerializeField] private float timeBeforeStart;
    /// <summary>
    /// Number of enemies spawned by each Fight call; zero spawns none and the death check finishes
    /// at once.
    /// </summary>
    [SerializeField] private int currentCountEnemy;
    [SerializeField] private Teleport teleport;
    
    [Header("Настройки противников")]
    [SerializeField] private float viewRadius;
    [SerializeField] private LayerMask obstacleMask;

    [Header("Events")]
    [SerializeField] private VoidEvent onAllEnemyDie;
    [SerializeField] private VoidEvent onNextWave;
    
    public void BattleEnd()
    {
        GameSettings.Instance?.GoToPortal();
     
        int index = 0;
        foreach (Transform pos in positionsNearPortal)
        {
            // The loop only counts positions; the helper at the same index is respawned through
            // its WarriorCore component.
            navMeshHelpers[index].gameObject.GetComponent<Quests.BanditsQuest.WarriorCore>().Respawn();
            index++;
        }
    }
    
    [ContextMenu("QuestBanditsController/GoToPortal")]
    public void GoToPortal()
    {
        GameSettings.Instance?.BanditsEscaped();
        teleport.enabled = true;
        
        
        int index = 0;
        foreach (Transform pos in positionsNearPortal)
        {
            navMeshHelpers[index].Walk(pos);
            index++;
        }
    }

    [ContextMenu("QuestBanditsController/Fight")]
    public void Fight()
    {
        StartCoroutine(StartWave());
    }

    IEnumerator StartWave()
    {
        yield return new WaitForSeconds(timeBeforeStart);
        
        onNextWave.Raise();
        for (var i = 0; i < currentCountEnemy; i++)
        {
            var enemy = Instantiate(enemyRandomizer.RandomObject(), spawnPosition.transform.position, Quaternion.identity);
            var enemyCore = enemy.GetComponent<EnemyCore>();
            // Every spawned enemy gets the same view radius and obstacle mask from this
            // controller.
            enemyCore.SetupSettings(viewRadius, obstacleMask, true);
            spawnedEnemies.Add(enemyCore);
            
            yield return new WaitForSeconds(0.3f);
        }
        
        // The death check starts only after the last spawn, so enemies killed early cannot end the
        // wave before all of them exist.
        StartCoroutine(WaitBeforeAllEnemyDie());
    }

    IEnumerator WaitBeforeAllEnemyDie()
    {
        while (true)
        {
            var allEnemiesDead = true;

            // On the first enemy still alive, waits 1 s and breaks out to rescan the list from the
            // start; a full pass with no live enemy ends the loop, and an empty list ends it at
            // once.
            foreach (var enemy in spawnedEnemies)
            {
                if (!enemy.IsDead)
                {
                    allEnemiesDead = false;
                    yield return new WaitForSeconds(1f);
                    break;
                }
            }

            if (allEnemiesDead)
            {
                break;
            }
        }

        onAllEnemyDie.Raise();
    }
}
