/*
 * Makes this villager say a fixed exclamation in its speech bubble when FireballWasLearned is
 * called.
 */
using UnityEngine;

public class MageGreenVillager : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private SpeechBubbleDialogue speechBubbleDialogue;

    public void FireballWasLearned()
    {
        speechBubbleDialogue.Talk("Волшебно!");
    }
}
