/*
 * Places the bandit Taunt NPC when a scene starts and runs its dialogue actions. Start reads the
 * shared GameSettings singleton and either picks a spawn point from the bandit's stored NPC stage
 * or hides the object. The public methods are called from dialogue: they change that stored state
 * and walk the NPC with NavMeshHelper. Their effect on placement therefore shows only on the next
 * scene load.
 */
using Enum;
using UnityEngine;

public class BanditTauntVillage : MonoBehaviour
{
    [SerializeField] private Transform defaultPosition;
    [SerializeField] private Transform firstVisitPosition;
    [SerializeField] private Transform afterQuestCompleted;
    [SerializeField] private Transform forestPosition;
    [SerializeField] private ItemAbstractObject bowItem;

    [SerializeField] private NavMeshHelper navMeshHelper;
    
    private void Start()
    {
        var instance = GameSettings.Instance;
        // The NPC is hidden when it is not in the active list or while the bandit quest flag is
        // set. AcceptInviteToHelp sets that flag, so after accepting, the bandit does not appear
        // here until BanditsEscaped clears it.
        if (instance.IsVillagerActive(VillagerType.BanditTaunt) && !instance.IsBanditTauntQuest())
        {
            if (instance.GetActualNpcStage(VillagerType.BanditTaunt) == NPCStage.BanditTauntNeedHelp)
            {
                transform.position = firstVisitPosition.position;
            }
            else if (instance.GetActualNpcStage(VillagerType.BanditTaunt) == NPCStage.BanditTauntAfterQuest)
            {
                transform.position = afterQuestCompleted.position;
            }
            else
            {
                // Any other stage uses the default spot, including Nofing, which BanditsQuestDone
                // sets after the bow is handed over.
                transform.position = defaultPosition.position;   
            }
        }
        else
        {
            gameObject.SetActive(false);  
        }
    }

    /// <summary>
    /// Вернуться на стандартное место
    /// </summary>
    public void WalkToDefaultPlace()
    {
        navMeshHelper.Walk(defaultPosition);
    }

    /// <summary>
    /// Принять мисию и пойти туда
    /// </summary>
    public void AcceptInviteToHelp()
    {
        GameSettings.Instance.AcceptInviteToHelp();
        // The quest flag is set before walking away, so reloading the scene hides the bandit
        // rather than placing him back in the village.
        navMeshHelper.Walk(forestPosition);
    }

    /// <summary>
    /// Дать лук после выполнения задания
    /// </summary>
    public void GiveItemAfterQuest()
    {
        GameSettings.Instance.BanditsQuestDone();
        PlayerInstance.Instance.PlayerInventoryNew.AddItem(bowItem, 0);
    }
}
