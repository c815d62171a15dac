/*
 * Shows a timed message popup: Open sets the text, shows the modal object and starts a coroutine
 * that hides it after the given number of seconds.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class PlayerModalInfo : MonoBehaviour
{
    public static PlayerModalInfo Instance;

    [SerializeField] private GameObject modal;
    [SerializeField] private TextMeshProUGUI message;
    private Coroutine closeModal;

    private void Awake()
    {
        Instance = this;
    }

    public void Open(string text, float duration = 2f)
    {
        // Stopping the previous timer keeps an earlier Open from hiding a newer message too soon.
        if (closeModal != null)
        {
            StopCoroutine(closeModal);
        }

        message.text = text;
        modal.SetActive(true);
        
        closeModal = StartCoroutine(CloseModelBeforeTime(duration));
    }

    public void Close()
    {
        modal.SetActive(false);
    }

    private IEnumerator CloseModelBeforeTime(float duration)
    {
        yield return new WaitForSeconds(duration);
        Close();
    }
}
