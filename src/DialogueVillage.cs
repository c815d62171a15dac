/*
 * An interactable villager that opens its dialogue. Interact asks DialogueFactory for the current
 * dialogue and turns the sprite toward the player. It then gathers the DialogueResponseEvents
 * components on the same object into a map keyed by dialogue asset name, adds the "Dialogue"
 * disarm entry and hands everything to the shared DialogueUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueVillage : Interactable.InteractableWithIconBox
{
    [SerializeField] protected FollowPath _followPath;
    [SerializeField] protected VillagerType villagerType;
    [SerializeField] protected bool isInteractable = true;

    protected DialogueResponseEvents[] dialogueResponseEvents;
    protected SpriteRenderer spriteRenderer;

    void Awake()
    {
        dialogueResponseEvents = GetComponents<DialogueResponseEvents>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public override void Interact()
    {
        // The flag stays false even when no dialogue is found and Interact returns early. Only
        // EndInteract sets it back to true.
        isInteractable = false;

        DialogueObject dialogueObject = DialogueFactory.Instance.GetCurrentDialogue(villagerType);
        if (dialogueObject == null)
        {
            Debug.LogWarning("Не найдены диалоги для " + villagerType);
            return;
        }

        if (_followPath != null)
        {
            _followPath.DialogueStart(villagerType);
        }

        RotationToPlayer();

        Dictionary<string, ResponseEvent[]> dictionary = new();
        foreach (var item in dialogueResponseEvents)
        {
            // Dictionary.Add throws if two components reference dialogues with the same asset
            // name.
            dictionary.Add(item.DialogueObject.name, item.Events);
        }

        PlayerInstance.Instance.PlayerStats.DisarmDebuff.Add("Dialogue");
        DialogueManager.Instance.DialogueUI.AddResponseEvents(dictionary);
        DialogueManager.Instance.DialogueUI.ShowDialogue(dialogueObject);
    }

    public override void EndInteract()
    {
        isInteractable = true;
        base.EndInteract();
    }

    public override bool IsInteractionAllowed()
    {
        // Interaction is blocked while the shared dialogue box is locked to this villager's type.
        return isInteractable && DialogueManager.Instance.DialogueUI.LockVillager != villagerType;
    }

    protected void RotationToPlayer()
    {
        Vector3 direction = PlayerInstance.Instance.gameObject.transform.position - transform.position;
        // A zero horizontal offset keeps the current flip, and a player to the left sets flipX to
        // true.
        spriteRenderer.flipX = direction.x == 0 ? spriteRenderer.flipX : direction.x < 0;
    }
}
