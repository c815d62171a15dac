/*
 * Scene-wide registry that hands each patrol point to one user at a time. AddPlaces gives each
 * transform a new random guid, and GetFreePositionGuid reserves a random free one. AcquirePosition
 * turns a guid back into its transform, and ReleasePosition frees it for reuse.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

public class PatrolPointsHolder : MonoBehaviour
{
    public static PatrolPointsHolder Instance;

    private readonly Dictionary<string, Transform> _patrolPlaces = new Dictionary<string, Transform>();

    private readonly HashSet<string> _occupiedPlaces = new HashSet<string>();

    private void Awake()
    {
        Instance = this;
    }

    public bool IsCanPatrol()
    {
        return _patrolPlaces.Count != 0;
    }

    [CanBeNull]
    public string GetFreePositionGuid()
    {
        var freePlaces = _patrolPlaces
            .Where(p => !_occupiedPlaces.Contains(p.Key))
            .ToList();

        if (freePlaces.Count == 0)
        {
            return null;
        }

        // Random.Range with int bounds leaves out the maximum, so with 3 free places the index is
        // 0, 1 or 2.
        var randomPlace = freePlaces[Random.Range(0, freePlaces.Count)];
        _occupiedPlaces.Add(randomPlace.Key);
        return randomPlace.Key;
    }

    public Transform AcquirePosition(string uuid)
    {
        return _patrolPlaces[uuid];
    }

    public void ReleasePosition(string uuid)
    {
        if (_occupiedPlaces.Contains(uuid))
        {
            _occupiedPlaces.Remove(uuid);
        }
    }
    
    public void AddPlaces(Transform[] roomPatrolPlaces)
    {
        foreach (var place in roomPatrolPlaces)
        {
            string id = System.Guid.NewGuid().ToString();
            _patrolPlaces.Add(id, place);
        }
    }
}
