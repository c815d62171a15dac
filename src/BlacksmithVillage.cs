/*
 * Sends the blacksmith along its linear path to the order table or home, after updating game
 * settings.
 */
using System.Collections;
using UnityEngine;

public class BlacksmithVillage : MonoBehaviour
{
    [SerializeField]
    private LinearPath linearPath;

    public void GoToOrderTable()
    {
        GameSettings.Instance.GoToOrderTable();
        linearPath.Run();
        StartCoroutine(WaitComingOrder());
    }

    public void GoToHome()
    {
        GameSettings.Instance.GoToHome();
        linearPath.Run();
    }
    
    /// <summary>
    /// Polls every frame until the path reports finished, then tells game settings that an order is
    /// awaited.
    /// </summary>
    IEnumerator WaitComingOrder()
    {
        while (linearPath.isFinish() == false)
        {
            yield return null;
        }
        GameSettings.Instance.WaitComingOrder();
    }
}
