/*
 * A priestess villager who is placed at the forest position at start once the druid quest is set.
 * GoToForest stops further interaction, walks her there and opens the druid grove.
 */
using UnityEngine;

public class PriestessVillage : DialogueVillage
{
    [SerializeField] private Transform forestPosition;
    [SerializeField] private NavMeshHelper navMeshHelper;

     protected override void Start()
    {
        if (GameSettings.Instance.IsDruidQuest)
        {
            transform.position = forestPosition.position;
        }
        base.Start();
    }

    public void GoToForest()
    {
        isInteractable = false;
        navMeshHelper.WalkToPoint(forestPosition.position);
        GameSettings.Instance.DruidGroveOpen();
    }
}
