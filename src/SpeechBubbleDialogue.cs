/*
 * Prints a line into a speech bubble one character every 0.1 s, keeps it up for 1 s, then fades
 * the bubble out over fadeDuration. Talk is the entry point; Test prints sample text from the
 * context menu.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class SpeechBubbleDialogue : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI monologText;
    [SerializeField] private CanvasGroup fadeCanvas;
    [SerializeField] private float fadeDuration = 1f;

    private Coroutine stepThroughDialogueCoroutine;

    [ContextMenu("SpeechBubbleDialogue/Test")]
    public void Test()
    {
        Talk("Lorem ipsum dolor sit amet, consectetur adipiscing elit");
    }

    /// <summary>
    /// A new line stops the one still printing or fading and restarts the text from empty.
    /// </summary>
    public void Talk(string text)
    {
        // StopAllCoroutines also stops a Fade started inside the old line, which would otherwise
        // keep lowering alpha under the new text.
        if(stepThroughDialogueCoroutine != null)
            StopAllCoroutines();
        
        monologText.text = "";
        stepThroughDialogueCoroutine = StartCoroutine(StepThroughDialogue(text));
    }
    
    IEnumerator StepThroughDialogue(string text)
    {
        // Resets alpha to 1 so a bubble faded out by an earlier line shows again; a 20-character
        // line prints in 2 s, stays 1 s, then fades.
        fadeCanvas.alpha = 1;
        
        foreach (var letter in text)
        {
            monologText.text += letter;
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(1f);
        
        yield return StartCoroutine(Fade(0f));
    }
    
    private IEnumerator Fade(float target)
    {
        float start = fadeCanvas.alpha;
        float time = 0;

        while (time < fadeDuration)
        {
            // Uses scaled time, like the WaitForSeconds calls above, so the bubble freezes while
            // the game is paused.
            time += Time.deltaTime;
            fadeCanvas.alpha = Mathf.Lerp(start, target, time / fadeDuration);
            yield return null;
        }

        fadeCanvas.alpha = target;
    }
}
