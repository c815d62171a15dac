/*
 * An inspector-set UnityEvent, raised when the response at the same array index is picked.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ResponseEvent
{
    [HideInInspector] public string name;
    [SerializeField] UnityEvent onPickedResponse;
    public UnityEvent OnPickedResponse => onPickedResponse;
}
