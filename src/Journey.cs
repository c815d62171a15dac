/*
 * A trigger zone that offers to continue a journey of the configured type through TravellingPanel
 * when the player enters it, and withdraws the offer when the player leaves.
 */
using UnityEngine;

public class Journey : MonoBehaviour
{
    [SerializeField] private JourneyType journeyType;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.TryGetComponent(out PlayerInstance _))
        {
            TravellingPanel.Show(Enum.TextEnum.ContinueJourney, journeyType);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.TryGetComponent(out PlayerInstance _))
        {
            TravellingPanel.No();
        }
    }
}
