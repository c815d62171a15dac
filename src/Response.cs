/*
 * A serializable answer option holding its text, a main flag that highlights it, and the dialogue
 * it leads to, where null closes the box.
 */
using UnityEngine;

[System.Serializable]
public class Response
{
    [SerializeField] private string responseText;
    [SerializeField] private bool isMain;
    [SerializeField] private DialogueObject dialogueObject;

    public string ResponseText => responseText;
    public bool IsMain => isMain;
    public DialogueObject DialogueObject => dialogueObject;
}
