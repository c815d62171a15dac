/*
 * Editor-time helper that keeps one ResponseEvent for each response of the assigned
 * DialogueObject, each named after its response text.
 */
using System;
using UnityEngine;

public class DialogueResponseEvents : MonoBehaviour
{
    [SerializeField] private DialogueObject dialogueObject;
    [SerializeField] private ResponseEvent[] events;
    
    public DialogueObject DialogueObject => dialogueObject;
    public ResponseEvent[] Events => events;
    
    #region Editor Code
    
    public void OnValidate()
    {
        if (dialogueObject == null) return;
        if (dialogueObject.Responses == null) return;
        // Only a length mismatch triggers a resync. When the lengths already match, existing names
        // are left unchanged.
        if(events != null && events.Length == dialogueObject.Responses.Length) return;

        if (events == null)
            events = new ResponseEvent[dialogueObject.Responses.Length];
        else
            Array.Resize(ref events, dialogueObject.Responses.Length);
        
        for (int i = 0; i < dialogueObject.Responses.Length; i++)
        {
            Response response = dialogueObject.Responses[i];

            if (events[i] != null)
                events[i].name = response.ResponseText;
            else
                events[i] = new ResponseEvent
                {
                    name = response.ResponseText,
                };
        }
    }
    
    #endregion
}
