/*
 * Places the royal guard according to the story stage stored in GameSettings. It also exposes the
 * steps of the first prisoner encounter, each of which forwards to GameSettings. ComingToPlace
 * walks the guard to the gathering place through NavMeshHelper.
 */
using UnityEngine;


public class RoyalGuardVillage : MonoBehaviour
{
    [SerializeField]private Transform place;
    [SerializeField]private Transform gatheringPlace;
    [SerializeField]private Transform afterDefeatFirstPrisonerPlace;
    [SerializeField] private NavMeshHelper navMeshHelper;

    [Header("Events")]
    [SerializeField] private Events.Event.VoidEvent onComingToPlace;

    private void Start()
    {
        GameSettings gameSettings = GameSettings.Instance;
        var towerIsClean = gameSettings.IsVillagerActive(VillagerType.RoyalGuard);
        // The checks run in order: the first-find stage wins, then first-defeat, then the
        // active-villager flag. A missing transform falls through to the next case. If no case
        // applies, the guard keeps its scene position.
        if (gameSettings.GetActualNpcStage(VillagerType.RoyalGuard) == NPCStage.RoyalGuardPrisonerFirstFind && gatheringPlace != null)
        {
            transform.position = gatheringPlace.position;
        }else if(gameSettings.GetActualNpcStage(VillagerType.RoyalGuard) == NPCStage.RoyalGuardPrisonerFirstDefeat && afterDefeatFirstPrisonerPlace != null)
        {
            transform.position = afterDefeatFirstPrisonerPlace.position;
        } else if(towerIsClean && place != null)
        {
            transform.position = place.position;
        }
    }

    //Next step - waiting for player

    public void RoyalGuardPrisonerFirstWaitPlayer()
    {
        GameSettings.Instance.FirstPrisonerWaitPlayer();
    }


    //Next step - Prisoner attack
    public void RoyalGuardPrisonerFirstAttack()
    {
        GameSettings.Instance.FirstPrisonerAttack();
        // The event is raised only after the attack step has been recorded.
        onComingToPlace.Raise();
    }

    public void PrisonerFirstDefeat() 
    {
        GameSettings.Instance.FirstPrisonerDefeat();
    }

    public void ComingToPlace()
    {
        navMeshHelper.Walk(gatheringPlace);
    }

}
