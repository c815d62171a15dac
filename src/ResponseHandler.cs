/*
 * Shows the player's answer choices for a dialogue and runs whatever a choice triggers.
 * ShowResponses clones a button template for each Response, numbering the buttons and tinting the
 * main ones. A click or number key 1 to 4 calls OnPickedResponse, which clears the buttons and
 * invokes the ResponseEvent at the same index for that dialogue name. It then either shows the
 * linked dialogue or closes the box. The event map comes from AddResponseEvents, which
 * DialogueVillage supplies for each interaction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResponseHandler : MonoBehaviour
{
    [SerializeField] RectTransform responseBox;
    [SerializeField] RectTransform responseButtonTemplate;
    [SerializeField] RectTransform responseContainer;

    DialogueUI dialogueUI;

    List<GameObject> tempResponseButtons = new List<GameObject>();
    private Dictionary<string, ResponseEvent[]> responseEvents = new();

    int ResponseButtonsCount => tempResponseButtons.Count;

    void Start()
    {
        dialogueUI = GetComponent<DialogueUI>();
    }

    void Update()
    {
        // Number keys act only while buttons exist, so a fifth or later response can be picked
        // only by clicking.
        if (ResponseButtonsCount == 0) return;

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PickedResponseByChoice(0);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PickedResponseByChoice(1);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PickedResponseByChoice(2);
            return;
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            PickedResponseByChoice(3);
        }
    }

    private void PickedResponseByChoice(int index)
    {
        // Keys for buttons that were never created are ignored.
        if ( index >= tempResponseButtons.Count || tempResponseButtons[index] == null) return;

        tempResponseButtons[index].GetComponent<Button>().onClick.Invoke();
    }

    public void AddResponseEvents(Dictionary<string, ResponseEvent[]> responseEvents)
    {
        // The whole map is replaced rather than merged.
        this.responseEvents = responseEvents;
    }

    public void ShowResponses(Response[] responses, string dialogueName)
    {
        dialogueUI.TextLabel.text = $"<color=#CEA117><b>{LifeLocalization.GetTranslationText("Вы")}:</b></color>";

        for (int i = 0; i < responses.Length; i++)
        {
            Response response = responses[i];
            int responseIndex = i;
            int counter = i + 1;
            GameObject responseButton = Instantiate(responseButtonTemplate.gameObject, responseContainer);
            responseButton.gameObject.SetActive(true);

            // A response with empty text is picked at once and no button is shown for it. Buttons
            // made for earlier responses are destroyed by OnPickedResponse, and later responses
            // are never built.
            if ( response.ResponseText == "")
            {
                // Выход из диалога

                tempResponseButtons.Add(responseButton);
                OnPickedResponse(response, responseIndex, dialogueName);
                return;
            }

            string colorMain = response.IsMain ? "#FFC800" : "#FFFFFF";
            responseButton.GetComponent<TMP_Text>().text = response.IsMain ? $"<color={colorMain}>{counter}. {LifeLocalization.GetTranslationText(response.ResponseText)}</color>" : $"{counter}. {LifeLocalization.GetTranslationText(response.ResponseText)}";
            responseButton.GetComponent<Button>().onClick.AddListener(() => OnPickedResponse(response, responseIndex, dialogueName));

            tempResponseButtons.Add(responseButton);
        }
        responseBox.gameObject.SetActive(true);
    }

    void OnPickedResponse(Response response, int responseIndex, string dialogueName)
    {
        responseBox.gameObject.SetActive(false);

        foreach (var button in tempResponseButtons)
        {
            Destroy(button);
        }
        tempResponseButtons.Clear();

        // Events are matched by response position, so each ResponseEvent array must follow the
        // order of that dialogue's responses. A missing name or a shorter array just skips the
        // event.
        if (responseEvents.ContainsKey(dialogueName) && responseIndex < responseEvents[dialogueName].Length)
        {
            responseEvents[dialogueName][responseIndex].OnPickedResponse?.Invoke();
        }

        if (response.DialogueObject)
        {
            dialogueUI.ShowDialogue(response.DialogueObject);
        }
        else
        {
            // The map is dropped after closing, so AddResponseEvents must run again before the
            // next ShowResponses, as DialogueVillage does in Interact.
            dialogueUI.CloseDialogueBox();

            // Обнуление ивентов для начала работы с новым NPC
            responseEvents = null;
        }
    }
}
