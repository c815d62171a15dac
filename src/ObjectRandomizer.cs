using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one prefab of its list at random.
/// </summary>
public class ObjectRandomizer : MonoBehaviour
{
    [SerializeField] private List<GameObject> objects = new();

    public GameObject RandomObject()
    {
        return objects[Random.Range(0, objects.Count)];
    }
}
