/*
 * Main menu actions. Continue is enabled only when a save file exists. New Game deletes the save
 * and loads the tutorial, Continue loads the village, and Exit opens a URL and then quits.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserMainMenu : MonoBehaviour
{
    [SerializeField]
    private Button continueButton;

    /// <summary>
    /// Set by the first New Game or Continue press, so a second press cannot start another scene
    /// switch; nothing here clears it.
    /// </summary>
    private bool isBlock;
    

    private void Start()
    {
        if (ES3.FileExists(SaveSystem.KeyDataEnum.SavePath))
        {
            continueButton.interactable = true;
        }
    }

    public void NewGame()
    {
        if (isBlock) return;
        isBlock = true;

        ES3.DeleteFile(SaveSystem.KeyDataEnum.SavePath);
        SceneTransition.Instance.SwitchToScene("Tutorial");
    }

    public void Continue()
    {
        if (isBlock) return;
        isBlock = true;
        
        SceneTransition.Instance.SwitchToScene("Village");
    }

    public void Exit()
    {
        Application.OpenURL("https://forms.gle/FEEDBACK_FORM_ID");
        Application.Quit();
    }
}
