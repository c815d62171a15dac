/*
 * A trigger that moves the player to another scene. Entering starts a half-second delay and
 * leaving cancels it. When the delay completes, the JourneyType may be saved on the player, and
 * the scene chosen by journeyType is loaded.
 */
using System;
using System.Collections;
using UnityEngine;


public class Door : MonoBehaviour
{
    [Tooltip("Если надо просто вернуться в деревню, то выключать")]
    [SerializeField] private bool isNeedSaveJourneyType = true;
    [SerializeField] private JourneyType journeyType;
    
    private Coroutine coroutine;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Because the coroutine field is checked, repeated trigger entries cannot start a second
        // countdown.
        if (coroutine == null && col.TryGetComponent(out PlayerInstance player))
        {
            coroutine = StartCoroutine(Wait());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (coroutine != null && other.TryGetComponent(out PlayerInstance player))
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);

        if (isNeedSaveJourneyType)
            PlayerInstance.Instance.JourneyType = journeyType;
        
        SceneTransition.Instance.SwitchToScene(SceneName());
    }

    private string SceneName()
    {
        string villageScene = GameSettings.Instance.IsTutorial() ? "VillageTutorial" : "Village";

        // Church, House and Hospital all load "HouseInterior", and any unlisted value throws.
        // Village loads the tutorial village while IsTutorial is true.
        return journeyType switch
        {
            JourneyType.Village => villageScene,
            JourneyType.Church => "HouseInterior",
            JourneyType.Dungeon => "Dungeon",
            JourneyType.House => "HouseInterior",
            JourneyType.Hospital => "HouseInterior",
            _ => throw new Exception(),
        };
    }
}
