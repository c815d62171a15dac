/*
 * Confirmation panel for travel. Show writes a translated message and stores the target scene name
 * taken from the journey type. Yes switches to that scene and No hides the panel. After the first
 * Yes, further Yes or No presses do nothing until the next Show resets isButtonUsed.
 */
using TMPro;
using UnityEngine;

public class TravellingPanel : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private GameObject journeyPanel;
    [SerializeField]
    private TextMeshProUGUI panelText;

    /// <summary>
    /// Экземпляр класса.
    /// </summary>
    private static TravellingPanel instance;

    /// <summary>
    /// Назвавние сцены.
    /// </summary>
    private string sceneName;

    /// <summary>
    /// Была ли использована кнопка.
    /// </summary>
    private bool isButtonUsed;
    

    private void Start()
    {
        // The static methods reach the panel only through this field, so the most recently started
        // panel is the one they control.
        instance = this;
        canvas.worldCamera = Camera.main;
    }

    public static void Show(Enum.TextEnum textEnum, JourneyType journeyType)
    {
        instance.isButtonUsed = false;
        instance.panelText.text = LifeLocalization.GetTranslationText(Enum.TextTranslate.GetTextByEnum(textEnum));
        // The enum name is used directly as the scene name, so each JourneyType passed here needs
        // a scene with that exact name.
        instance.sceneName = journeyType.ToString();
        instance.journeyPanel.SetActive(true);
    }

    /// <summary>
    /// Нажата кнопка да.
    /// </summary>
    public static void Yes()
    {
        if (instance.isButtonUsed)
            return;

        instance.isButtonUsed = true;
        SceneTransition.Instance.SwitchToScene(instance.sceneName);
    }

    /// <summary>
    /// Нажата кнопка нет.
    /// </summary>
    public static void No()
    {
        if (instance.isButtonUsed)
            return;
       
        instance.journeyPanel.SetActive(false);
    }
}
