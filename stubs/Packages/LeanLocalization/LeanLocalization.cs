// Stand-in for Lean.Localization.LeanLocalization (asset-store package, not rebuilt here).
// Host API: LeanLocalization.AddPhrase(language, name, text) registers a translation;
// LeanLocalization.CurrentLanguage (default "Russian") picks which language is returned.
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        private static readonly Dictionary<(string language, string name), string> phrases =
            new Dictionary<(string language, string name), string>();

        public static string CurrentLanguage { get; set; } = "Russian";

        public static void AddPhrase(string language, string name, string text) => phrases[(language, name)] = text;

        /// <summary>The current language's text for the phrase, else fallback. No tokens are registered, so
        /// replaceTokens changes nothing.</summary>
        public static string GetTranslationText(string name, string fallback = null, bool replaceTokens = true) =>
            name != null && phrases.TryGetValue((CurrentLanguage, name), out var text) ? text : fallback;
    }
}
