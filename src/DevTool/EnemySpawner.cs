using UnityEngine;

namespace DevTool
{
    /// <summary>
    /// Spawns a room's enemies: one random prefab at each spawn point, patrolling if the room allows it.
    /// </summary>
    public class EnemySpawner : MonoBehaviour
    {
        [Header("Враги комнаты")]
        [SerializeField] private EnemyCore[] enemyPrefabs;
        [SerializeField] private Transform[] spawnPoints;

        [Header("Патрулирование")]
        [SerializeField] private bool canPatrol;

        /// <summary>
        /// Enemies are parented to the spawner, so they go with the generated level.
        /// </summary>
        public void Spawn()
        {
            foreach (var point in spawnPoints)
            {
                var enemy = Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], point.position,
                    Quaternion.identity, transform);
                if (canPatrol)
                {
                    enemy.CanPatrol();
                }
            }
        }
    }
}
