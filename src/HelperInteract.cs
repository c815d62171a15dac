/*
 * A trigger that shows the travel panel offering a return to the village. It fires when a collider
 * carrying PlayerInstance enters and the trigger's type is Homecoming.
 */
using Enum;
using UnityEngine;

public class HelperInteract : MonoBehaviour
{
    private enum ObjectType
    {
        Homecoming,
    }

    [SerializeField] private ObjectType Type;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Colliders without a PlayerInstance component are ignored.
        if (col.TryGetComponent(out PlayerInstance _))
        {
            if (Type == ObjectType.Homecoming)
            {
                TravellingPanel.Show(TextEnum.ReturnToVillage, JourneyType.Village);
            }
        }
    }
}
