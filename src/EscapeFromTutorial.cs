/*
 * Trigger that ends the tutorial the first time the player enters it. It sets the escape flag read
 * by the credits scene and switches to Credits.
 */
using UnityEngine;

public class EscapeFromTutorial : MonoBehaviour
{
    private bool isWasEnter;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!isWasEnter && col.TryGetComponent(out PlayerInstance player))
        {
            isWasEnter = true;
            // Устанавливаем, в случае выполнения, условия окончания обучения
            GameSettings.Instance.IsEscapeFromTutorial = true;
            SceneTransition.Instance.SwitchToScene("Credits");
        }
    }
}
