/*
 * A collectible drop. BeginInteract grants its Coin or Exp amount to the player and then hides the
 * object. While a target is set, Update moves the drop toward it every frame.
 */
using UnityEngine;

/// <summary>
/// Pickup. Coin adds coins and Exp adds experience, and then each hides the object.
/// </summary>
public class DropedItems : Interactable.InteractableBase
{
    public enum ItemDropType
    {
        Coin, Exp
    }

    [SerializeField] private int coin = 5;
    [SerializeField] private int exp = 5;
    public ItemDropType type;
    public int speed;
    public Transform target;

    public int Exp
    {
        get => exp;
        set => exp = value;
    }

    public int Coin
    {
        get => coin;
        set => coin = value;
    }

    public override void BeginInteract()
    {
        switch (type)
        {
            case ItemDropType.Coin:
                PlayerInstance.Instance.PlayerInventoryNew.AddCoin(Coin);
                gameObject.SetActive(false);
                break;
            case ItemDropType.Exp:
                PlayerInstance.Instance.PlayerStats.TakeExperience(Exp);
                gameObject.SetActive(false);
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    void Update()
    {
        if (target == null) return;

        // speed is in units per second, and MoveTowards stops at the target without overshooting.
        // For example, speed 5 at 50 frames per second moves 0.1 per frame.
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
    }
}
