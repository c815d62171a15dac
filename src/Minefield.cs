/*
 * Spawns bomb prefabs at random walkable NavMesh points within radius of this object, with one
 * attempt every fireRateBomb seconds until activeTime has passed. Spawning starts in Start, and
 * StopSpawnBomb can cut it short.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Minefield : MonoBehaviour
{
    public float radius;
    public GameObject minefieldBomb;
    public float activeTime ;
    public float fireRateBomb;

    private Coroutine spawnBomb;


    private void Start()
    {
        spawnBomb = StartCoroutine(SpawnBomb());
    }
    private bool GetRandomPointInCircle(out Vector2 point)
    {
        Vector2 center = transform.position;
        // NavMesh area masks are bit flags, so the area index is shifted into a single bit.
        int walkableAreaMask = 1 << NavMesh.GetAreaFromName("Walkable");

        //Ограничение до 5 попыток
        for (int i = 0; i < 5; i++)
        {
            Vector2 randomPoint = Random.insideUnitCircle * radius;

            // SamplePosition snaps the random point to a walkable spot within radius. If all five
            // tries fail, this spawn is skipped.
            if (NavMesh.SamplePosition(center + randomPoint, out var hit, radius, walkableAreaMask))
            {
                point = hit.position;
                return true; 
            }
        }

        point = Vector2.zero;
        return false;
    }

    public void StopSpawnBomb()
    {
        StopCoroutine(spawnBomb);
    }

    IEnumerator SpawnBomb()
    {
        float elapsedTime = 0f;
        while (elapsedTime <  activeTime)
        {
            if (GetRandomPointInCircle(out var randomPoint))
            {
                Instantiate(minefieldBomb, randomPoint, Quaternion.identity);
            }

            // Time is counted in fixed steps rather than measured. For example, activeTime 3 with
            // fireRateBomb 1 gives three spawn attempts.
            elapsedTime += fireRateBomb;
            yield return new WaitForSeconds(fireRateBomb);
        }
    }
}
