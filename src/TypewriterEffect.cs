using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Types a line into a label letter by letter. Rich-text tags go in whole and take no typing time.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
    [Header("Скорость печати (букв в секунду)")]
    [SerializeField] private float typewriterSpeed = 50f;

    private Coroutine typingCoroutine;

    public bool IsRunning { get; private set; }

    public void Run(string textToType, TMP_Text textLabel)
    {
        typingCoroutine = StartCoroutine(TypeText(textToType, textLabel));
    }

    /// <summary>
    /// Leaves the label as typed so far; the caller sets the full text.
    /// </summary>
    public void Stop()
    {
        StopCoroutine(typingCoroutine);
        IsRunning = false;
    }

    private IEnumerator TypeText(string textToType, TMP_Text textLabel)
    {
        IsRunning = true;
        textLabel.text = string.Empty;

        float time = 0;
        int typed = 0;
        int index = 0;
        while (index < textToType.Length)
        {
            time += Time.deltaTime * typewriterSpeed;

            while (index < textToType.Length && typed < (int)time)
            {
                // A tag is skipped to its '>' so the label never shows half of one.
                int tagEnd = textToType[index] == '<' ? textToType.IndexOf('>', index) : -1;
                if (tagEnd < 0) typed++;
                index = tagEnd < 0 ? index + 1 : tagEnd + 1;
            }

            textLabel.text = textToType.Substring(0, index);
            yield return null;
        }

        IsRunning = false;
    }
}
