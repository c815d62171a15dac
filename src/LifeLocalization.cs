/*
 * Keeps a single instance that survives scene loads and offers a static lookup of translated text.
 */
using Lean.Localization;
using UnityEngine;

public class LifeLocalization : MonoBehaviour
{
    public static LifeLocalization Instance;
    public static string GetTranslationText(string phrase)
    {
        // The phrase is also passed as the fallback, so a missing translation shows the key
        // itself.
        return LeanLocalization.GetTranslationText(phrase, phrase, true);
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
