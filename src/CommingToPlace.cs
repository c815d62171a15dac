/*
 * Walks an NPC to a set point when the scene starts while it says a hurried line, then stops it
 * there and switches the linked warrior's state on. TalkAfterBattle later retargets the NPC to the
 * player and walks it over, re-aiming every 0.1 s, and starts the dialogue once it arrives.
 * IsInteractionAllowed always returns false; the dialogue is entered by the Interact call in the
 * walk coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class CommingToPlace : DialogueVillage
{
    [SerializeField] private NavMeshAgent navMeshAgent;
    [SerializeField] private Quests.BanditsQuest.WarriorCore warriorCore;
    [SerializeField] private Transform place;
    [SerializeField] private Animator animator;
    [SerializeField] private SpeechBubbleDialogue speechBubbleDialogue;
    [SerializeField] private bool isInverse;
    
    private static readonly int Walk = Animator.StringToHash("Walk");
    /// <summary>
    /// Set once on arrival at the first point; after that Update returns at once, even though place
    /// is later changed to the player.
    /// </summary>
    private bool hasCome;
    private Vector3 _directionToMove;
    /// <summary>
    /// Guards Interact so repeated TalkAfterBattle calls start the dialogue at most once.
    /// </summary>
    private bool isWasInteract;

    protected override void Start()
    {
        speechBubbleDialogue.Talk(LifeLocalization.GetTranslationText("Нужно торопиться"));
        animator.SetFloat(Walk, 1);
        navMeshAgent.SetDestination(place.position);
        base.Start();
    }

    private void Update()
    {
        if (hasCome) return;
        
        // Distance is measured on x and y only, so a z offset never blocks arrival; the arrival
        // radius is 0.2 units.
        if (!hasCome && Vector2.Distance(transform.position, place.position) <= 0.2f)
        {
            hasCome = true;
            animator.SetFloat(Walk, 0);
            warriorCore.SetWarriorState(true);
            // A destination at the agent's own position halts it where it stands.
            navMeshAgent.SetDestination(transform.position);
        }
    }

    public void TalkAfterBattle()
    {
        place = PlayerInstance.Instance.gameObject.transform;
        StartCoroutine(WalkToPlace());
    }

    IEnumerator WalkToPlace()
    {
        animator.SetFloat(Walk, 1);
        // Stops within 0.4 units of the player, a wider radius than the 0.2 used for the first
        // point, so the NPC halts beside the player rather than on top of them.
        while (Vector2.Distance(transform.position, place.position) > 0.4f)
        {
            navMeshAgent.SetDestination(place.position);
            _directionToMove = ((Vector2)place.position - (Vector2)transform.position).normalized;
            // With isInverse false the sprite is flipped while moving right (x > 0); with
            // isInverse true it is flipped while moving left.
            spriteRenderer.flipX = isInverse ? _directionToMove.x < 0 : _directionToMove.x > 0;
            yield return new WaitForSeconds(0.1f);
        }
        
        animator.SetFloat(Walk, 0);
        navMeshAgent.SetDestination(transform.position);

        if (!isWasInteract)
        {
            isWasInteract = true;
            Interact();
        }
    }
    public override bool IsInteractionAllowed()
    {
        return false;
    }
}
