/*
 * A singleton that survives scene loads and fades a canvas group to hide scene changes.
 * SwitchToScene fades to opaque, loads the scene asynchronously, activates it and fades back in;
 * FadeAndExecute runs an action while the screen is opaque. Fades run on unscaled time, so they
 * still play while the game is paused.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances destroy their own object.
    /// </summary>
    public static SceneTransition Instance;

    [SerializeField] private CanvasGroup fadeCanvas;
    [SerializeField] private float fadeDuration = 1f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void SwitchToScene(string sceneName)
    {
        StartCoroutine(Transition(sceneName));
    }

    /// <summary>
    /// Waits 0.1 s after the action before fading back in, so the change happens while the screen
    /// is fully covered.
    /// </summary>
    public IEnumerator FadeAndExecute(Action action)
    {
        yield return StartCoroutine(Fade(1f));
        action?.Invoke();
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(Fade(0f));
    }

    private IEnumerator Transition(string sceneName)
    {
        yield return StartCoroutine(Fade(1f));

        var op = SceneManager.LoadSceneAsync(sceneName);
        // Holding activation keeps the new scene from showing until loading is done; Unity reports
        // progress stuck at 0.9 in this state, which is what the loop below waits for.
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)
        {
            yield return null;
        }

        op.allowSceneActivation = true;

        yield return StartCoroutine(Fade(0f));
    }

    private IEnumerator Fade(float target)
    {
        float start = fadeCanvas.alpha;
        float time = 0;

        while (time < fadeDuration)
        {
            time += Time.unscaledDeltaTime;
            // Interpolates from the alpha at the moment the fade starts, so a fade that begins
            // half-way still reaches the target in fadeDuration.
            fadeCanvas.alpha = Mathf.Lerp(start, target, time / fadeDuration);
            yield return null;
        }

        // Pins the exact target, since the last step's time / fadeDuration can overshoot 1.
        fadeCanvas.alpha = target;
    }
}
