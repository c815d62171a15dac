using Player;
using UnityEngine;

/// <summary>
/// Root of the persistent player object: the singleton through which other scripts reach the
/// player's components. Only the first instance survives scene loads; later copies destroy themselves.
/// </summary>
public class PlayerInstance : MonoBehaviour
{
    public static PlayerInstance Instance;

    private const string OpenInventoryDebuff = "OpenInventory";

    [Header("Компоненты")]
    [SerializeField] private PlayerStats playerStats;
    [SerializeField] private PlayerDamage playerDamage;
    [SerializeField] private PlayerAnimator playerAnimator;
    [SerializeField] private PlayerMovement playerMovement;
    [SerializeField] private PlayerAttack playerAttack;
    [SerializeField] private PlayerInteract playerInteract;
    [SerializeField] private PlayerQuest playerQuest;
    [SerializeField] private PlayerInventoryNew playerInventoryNew;
    [SerializeField] private PlayerUnit unit;
    [SerializeField] private BuffableEntity buffableEntity;

    [Header("Инвентарь")]
    [SerializeField] private GameObject inventory;
    public GameObject backGround;

    [Header("Состояние")]
    [SerializeField] private JourneyType journeyType;
    [SerializeField] private bool isHeal = true;

    public PlayerStats PlayerStats => playerStats;
    public PlayerDamage PlayerDamage => playerDamage;
    public PlayerAnimator PlayerAnimator => playerAnimator;
    public PlayerMovement PlayerMovement => playerMovement;
    public PlayerAttack PlayerAttack => playerAttack;
    public PlayerInteract PlayerInteract => playerInteract;
    public PlayerQuest PlayerQuest => playerQuest;
    public PlayerInventoryNew PlayerInventoryNew => playerInventoryNew;
    public PlayerUnit Unit => unit;
    public BuffableEntity BuffableEntity => buffableEntity;

    /// <summary>
    /// Destination kept across a scene switch; the next scene's VillagePlace picks the spawn point from it.
    /// </summary>
    public JourneyType JourneyType
    {
        get => journeyType;
        set => journeyType = value;
    }

    /// <summary>
    /// False while potion sickness lasts; healing potions cannot be drunk then.
    /// </summary>
    public bool IsHeal
    {
        get => isHeal;
        set => isHeal = value;
    }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // The game starts with full health and mana.
        unit.Init(playerStats.TotalHealth, playerStats.MaxMana);
    }

    private void Update()
    {
        // Q cycles between the equipped weapons.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            playerAttack.ChangeAttackType(null);
        }
    }

    /// <summary>
    /// Called by the VillagePlace of a freshly loaded scene: the hero stands at the point for his
    /// JourneyType, and a hero who died (and was sent to "HouseInterior") comes back with full health.
    /// </summary>
    public void SpawnAt(VillagePlace villagePlace)
    {
        transform.position = villagePlace.GetPlace(journeyType).position;

        if (!playerDamage.IsDead)
        {
            return;
        }

        playerDamage.Respawn();
        playerAnimator.RespawnAnimation();
    }

    /// <summary>
    /// Shows or hides the inventory, and the shared background when isNeedBackground is set. While the
    /// inventory is open the player is disarmed by the "OpenInventory" entry, which SimpleWindow.Close and
    /// MerchantInteract.DeSelect also lift.
    /// </summary>
    public void OpenInventory(bool isOpen, bool isNeedBackground)
    {
        inventory.SetActive(isOpen);

        if (isNeedBackground)
        {
            backGround.SetActive(isOpen);
        }

        // Added once only, so a single removal always lifts the disarm.
        playerStats.DisarmDebuff.Remove(OpenInventoryDebuff);
        if (isOpen)
        {
            playerStats.DisarmDebuff.Add(OpenInventoryDebuff);
        }
    }
}
