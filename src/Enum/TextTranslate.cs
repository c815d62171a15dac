/*
 * Returns the Russian prompt text for the two listed text keys and an empty string for any other
 * key.
 */
using UnityEngine;

namespace Enum
{
    public class TextTranslate
    {
        public static string GetTextByEnum(TextEnum textEnum)
        {
            return textEnum switch
            {
                TextEnum.ReturnToVillage => "Вернуться в деревню?",
                TextEnum.ContinueJourney => "Продолжить путешествие?",
                _ => "",
            };
        }
    }
}
