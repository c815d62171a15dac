/*
 * Shows a dialogue in the on-screen box. ShowDialogue raises the open event, locks the box to the
 * speaking villager and starts a coroutine. The coroutine types each line, waits for a key, and
 * then either hands the responses to the sibling ResponseHandler or closes the box.
 * ResponseHandler calls back into ShowDialogue for follow-up dialogues and into CloseDialogueBox
 * at the end. CloseDialogueBox clears the lock, hides the box through the fade alpha and removes
 * the "Dialogue" disarm entry that DialogueVillage adds.
 */
using Events;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueUI : MonoBehaviour
{
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private TMP_Text textLabel;
    [SerializeField] private CanvasGroup fadeCanvas;
    [SerializeField] private Image villagerDialogueIcon;

    [Header("Events")]
    [SerializeField] Events.Event.VoidEvent onOpenDialogueBox;
    [SerializeField] Events.Event.VoidEvent onCloseDialogueBox;

    ResponseHandler _responseHandler;
    TypewriterEffect _typewriterEffect;
    public TMP_Text TextLabel => textLabel;
    VillagerType? lockVillager;
    public VillagerType? LockVillager => lockVillager;

    void Start()
    {
        _typewriterEffect = GetComponent<TypewriterEffect>();

        _responseHandler = GetComponent<ResponseHandler>();

        // The box starts hidden, so PlayerInstance.Instance must already exist when Start runs.
        CloseDialogueBox();
    }

    public void ShowDialogue(DialogueObject dialogueObject)
    {
        onOpenDialogueBox.Raise();

        dialogueBox.SetActive(true);
        // Locked before the dialogue starts, since a dialogue with nothing to show closes at once.
        lockVillager = dialogueObject.VillagerType;
        StartCoroutine(StepThroughDialogue(dialogueObject));
    }

    public void AddResponseEvents(Dictionary<string,ResponseEvent[] > responseEvents)
    {
        _responseHandler.AddResponseEvents(responseEvents);
    }

    private IEnumerator StepThroughDialogue(DialogueObject dialogueObject)
    {
        fadeCanvas.alpha = 1;

        VillagerInfo villagerInfo = DialogueFactory.Instance.GetVillagerInfoByType(dialogueObject.VillagerType);
        villagerDialogueIcon.sprite = villagerInfo.Icon;
        for (int i = 0; i < dialogueObject.Dialogue.Length; i++)
        {
            // An empty entry ends the line loop early, and the code after the loop then shows the
            // responses or closes the box.
            if (dialogueObject.Dialogue[i].Length == 0) break;

            string dialogue = LifeLocalization.GetTranslationText(dialogueObject.Dialogue[i]);
            string villagerName = LifeLocalization.GetTranslationText(villagerInfo.Name);
            dialogue = $"<color=#CEA117><b>{villagerName}:</b></color>\n" + dialogue;

            yield return RunTypingEffect(dialogue);

            // The full text is set again because pressing E can stop the typewriter partway
            // through a line.
            textLabel.text = dialogue;

            // On the last line of a dialogue that has responses, the answers appear without
            // waiting for a key.
            if (i == dialogueObject.Dialogue.Length - 1 && dialogueObject.HasResponses) break;

            // The one-frame pause keeps the wait from resolving in the same frame the typing
            // finished. A frame in which Escape is pressed does not advance the dialogue.
            yield return null;
            yield return new WaitUntil(() => Input.anyKey && !Input.GetKeyDown(KeyCode.Escape));
        }

        if (dialogueObject.HasResponses)
        {
            _responseHandler.ShowResponses(dialogueObject.Responses, dialogueObject.name);
        }
        else
        {
            CloseDialogueBox();
        }
    }

    private IEnumerator RunTypingEffect(string dialogue)
    {
        _typewriterEffect.Run(dialogue, textLabel);

        while (_typewriterEffect.IsRunning)
        {
            yield return null;

            if (Input.GetKeyDown(KeyCode.E))
            {
                _typewriterEffect.Stop();
            }
        }
    }

    public void CloseDialogueBox()
    {
        lockVillager = null;
        fadeCanvas.alpha = 0;
        PlayerInstance.Instance.PlayerStats.DisarmDebuff.Remove("Dialogue");

        onCloseDialogueBox.Raise();
    }
}
