using UnityEngine;

/// <summary>
/// One dialogue of a villager. Stage lists match it by NpcStage, the others by GameStageEnum
/// (Default marks the fallback).
/// </summary>
[System.Serializable]
public class Dialogue
{
    [SerializeField] private NPCStage npcStage;
    [SerializeField] private GameStage gameStageEnum;
    [SerializeField] private DialogueObject dialogueObject;

    public NPCStage NpcStage => npcStage;
    public GameStage GameStageEnum => gameStageEnum;
    public DialogueObject DialogueObject => dialogueObject;
}
