/*
 * At start, moves the player instance to this object's position, or logs a warning and does
 * nothing if there is no player.
 */
using UnityEngine;

public class SetSpawnPosition : MonoBehaviour
{
    void Start()
    {
        if (PlayerInstance.Instance == null)
        {
            Debug.LogWarning("Не найден PlayerInstance для установки начального положения");
            return;
        }
        
        PlayerInstance.Instance.gameObject.transform.position = transform.position;
    }
}
