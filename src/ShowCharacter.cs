/*
 * At start, hides this object unless GameSettings reports its villager type as active.
 */
using UnityEngine;

public class ShowCharacter: MonoBehaviour
{
    [SerializeField] private VillagerType villagerType;

    private void Start()
    {
        gameObject.SetActive(GameSettings.Instance.IsVillagerActive(villagerType));
    }
}
