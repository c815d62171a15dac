/*
 * Plays the credits scene. Start makes sure the text has a CanvasGroup for fading, then starts one
 * chain of coroutines. The chain fades an intro message in and out, builds rich-text credits from
 * the CreditLine list, scrolls them up past the canvas, fades them out and loads the next scene. A
 * left click jumps straight to the scene load, but only after the intro has ended, because
 * isSkippable turns true just before scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour
{
    [Header("Настройки титров")]
    [SerializeField]
    private TextMeshProUGUI creditsText;
    [SerializeField]
    private float scrollSpeed = 30f;
    [SerializeField]
    private float fadeDuration = 2f;
    [SerializeField]
    private float introDisplayTime = 3f;

    [Header("Предварительный текст")]
    [TextArea(3, 10)]
    [SerializeField]
    private string tutorialEscapeText;

    [TextArea(3, 10)]
    [SerializeField]
    private string goodEndingText;

    [TextArea(3, 10)]
    [SerializeField]
    private string badEndingText;

    [TextArea(3, 10)]
    [SerializeField]
    private string easterEggsText;

    [Header("Титры")]
    [SerializeField]
    private List<CreditLine> credits = new List<CreditLine>();

    [Header("Дополнительные настройки")]
    [SerializeField]
    private bool skipOnClick = true;
    [SerializeField]
    private string nextSceneName = "MainMenu";

    [Header("Стили по умолчанию")]
    [SerializeField]
    private int defaultFontSize = 24;

    /// <summary>
    /// CanvasGroup on the text object; FadeText animates its alpha.
    /// </summary>
    private CanvasGroup canvasGroup;
    /// <summary>
    /// False during the intro and true from the start of scrolling; Update checks it together with
    /// skipOnClick.
    /// </summary>
    private bool isSkippable;

    private void Start()
    {
        canvasGroup = creditsText.GetComponent<CanvasGroup>();

        if (canvasGroup == null)
        {
            // Added at runtime when it is missing, so FadeText always has an alpha to set.
            canvasGroup = creditsText.gameObject.AddComponent<CanvasGroup>();
        }

        StartCoroutine(ShowCreditsSequence());
    }

    private void Update()
    {
        if (isSkippable && skipOnClick && Input.GetMouseButtonDown(0))
        {
            SkipCredits();
        }
    }

    private IEnumerator ShowCreditsSequence()
    {
        isSkippable = false;

        if (GameSettings.Instance != null)
        {
            // Shows tutorialEscapeText when the flag set by EscapeFromTutorial is on, and
            // easterEggsText otherwise.
            creditsText.text = GameSettings.Instance.IsEscapeFromTutorial ? tutorialEscapeText : easterEggsText;
        }
        else
        {
            creditsText.text = easterEggsText;
        }
        creditsText.alignment = TextAlignmentOptions.Center;
        creditsText.verticalAlignment = VerticalAlignmentOptions.Middle;

        // Yielding on a nested coroutine waits for it to finish, so the fade, hold, fade and
        // scroll steps run strictly in order.
        yield return StartCoroutine(FadeText(0f, 1f, fadeDuration));
        yield return new WaitForSeconds(introDisplayTime);

        yield return StartCoroutine(FadeText(1f, 0f, fadeDuration));

        isSkippable = true;
        yield return StartCoroutine(ScrollCredits());
    }

    private IEnumerator ScrollCredits()
    {
        string formattedCredits = FormatCredits();
        creditsText.text = formattedCredits;
        creditsText.alignment = TextAlignmentOptions.Center;
        creditsText.verticalAlignment = VerticalAlignmentOptions.Top;
        RectTransform textRect = creditsText.GetComponent<RectTransform>();
        Vector2 startPos = textRect.anchoredPosition;
        // Puts the text one canvas height below the anchor point, so it starts out of view and
        // rises in.
        startPos.y = -GetCanvasHeight();
        textRect.anchoredPosition = startPos;

        yield return StartCoroutine(FadeText(0f, 1f, fadeDuration));

        float canvasHeight = GetCanvasHeight();
        float textHeight = creditsText.preferredHeight;
        // Total travel is the text height plus two canvas heights. For example, with a 1080 canvas
        // and 3000 of text, the text moves from -1080 to 4080; at 30 units per second that takes
        // about 172 seconds.
        float targetY = textHeight + canvasHeight;
        float currentY = textRect.anchoredPosition.y;

        while (currentY < targetY)
        {
            // scrollSpeed is in units per second, so the scroll speed does not depend on frame
            // rate.
            currentY += scrollSpeed * Time.deltaTime;
            textRect.anchoredPosition = new Vector2(textRect.anchoredPosition.x, currentY);
            yield return null;
        }

        yield return StartCoroutine(FadeText(1f, 0f, fadeDuration));

        CompleteCredits();
    }

    private IEnumerator FadeText(float from, float to, float duration)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // On the last frame elapsed/duration can pass 1, but Lerp clamps it, and after the
            // loop alpha is set to the exact target. A duration of zero or less skips the loop and
            // jumps straight to the target.
            canvasGroup.alpha = Mathf.Lerp(from, to, elapsed / duration);
            yield return null;
        }

        canvasGroup.alpha = to;
    }

    /// <summary>
    /// Each non-empty line gets align and size tags, plus bold and italic tags when set. An empty
    /// line becomes a single newline, and entries are separated by a blank line except after the
    /// last one. Example: text "Art" with isBold and fontSize 0, default 24, gives
    /// &lt;align="center"&gt;&lt;size=24&gt;&lt;b&gt;Art&lt;/b&gt;&lt;/size&gt;&lt;/align&gt;.
    /// </summary>
    private string FormatCredits()
    {
        string formatted = "";

        for (int i = 0; i < credits.Count; i++)
        {
            CreditLine line = credits[i];

            if (string.IsNullOrEmpty(line.text))
            {
                formatted += "\n";
                continue;
            }

            formatted += $"<align=\"{line.alignment.ToString().ToLower()}\">";

            string textContent = line.text;

            if (line.isUpperCase)
            {
                textContent = textContent.ToUpper();
            }

            // A fontSize of zero or below falls back to defaultFontSize.
            int fontSize = line.fontSize > 0 ? line.fontSize : defaultFontSize;
            formatted += $"<size={fontSize}>";

            if (line.isBold && line.isItalic)
            {
                formatted += $"<b><i>{textContent}</i></b>";
            }
            else if (line.isBold)
            {
                formatted += $"<b>{textContent}</b>";
            }
            else if (line.isItalic)
            {
                formatted += $"<i>{textContent}</i>";
            }
            else
            {
                formatted += $"{textContent}";
            }

            formatted += "</size>";

            formatted += "</align>";

            if (i < credits.Count - 1)
            {
                formatted += "\n\n";
            }
        }

        return formatted;
    }

    private float GetCanvasHeight()
    {
        return creditsText.canvas.GetComponent<RectTransform>().rect.height;
    }

    private void SkipCredits()
    {
        // Stops the running sequence first, so its own ending does not call CompleteCredits a
        // second time.
        StopAllCoroutines();
        CompleteCredits();
    }

    private void CompleteCredits()
    {
        Debug.Log("Титры завершены");
        SceneManager.LoadScene(nextSceneName);
    }
}

/// <summary>
/// One credits entry as edited in the inspector; a null or empty text produces a spacer line.
/// </summary>
[System.Serializable]
public class CreditLine
{
    [TextArea(1, 3)]
    public string text;
    public bool isBold;
    public bool isItalic;
    public bool isUpperCase;
    public int fontSize;
    public TextAlignmentOptions alignment = TextAlignmentOptions.Center;
}
