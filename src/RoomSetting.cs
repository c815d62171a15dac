/*
 * Holds the patrol points set in the inspector for a room.
 */
using UnityEngine;

public class RoomSetting : MonoBehaviour
{
   [SerializeField] private Transform[] patrolPlaces;
   public Transform[] PatrolPlaces => patrolPlaces;
}
