/*
 * Arrival points for the village scene. Awake registers the instance and asks the player to spawn
 * using it, and GetPlace maps the journey the player arrived by to a transform.
 */
using UnityEngine;

public class VillagePlace : MonoBehaviour
{
    public static VillagePlace Instance;

    [SerializeField]
    public Transform forest;
    [SerializeField]
    private Transform forestBottom;
    [SerializeField]
    public Transform house;
    [SerializeField]
    public Transform NewGame;
    [SerializeField]
    private Transform forestNearDungeon;
    [SerializeField]
    private Transform dungeon;
    [SerializeField]
    private Transform hospital;
    [SerializeField]
    private Transform dead;
    [SerializeField]
    private Transform church;

    private void Awake()
    {
        Instance = this;
        // When no player instance exists, no spawn happens here.
        PlayerInstance.Instance?.SpawnAt(this);
    }

    public Transform GetPlace(JourneyType journeyType)
    {
        switch (journeyType)
        {
            // Forest, TrainingZone and DruidGrove all arrive at the same forest point.
            case JourneyType.Forest:
            case JourneyType.TrainingZone:
            case JourneyType.DruidGrove:
                return forest;
            case JourneyType.ForestBottom:
                return forestBottom;
            case JourneyType.NewGame:
                return NewGame;
            case JourneyType.ForestNearDungeon:
                return forestNearDungeon;
            case JourneyType.Dungeon:
                return dungeon;
            case JourneyType.Dead:
                return dead;
            case JourneyType.Hospital:
                return hospital;
            case JourneyType.Church:
                return church;
            case JourneyType.Village:
            // Village, and any journey type not listed here, arrives at the house.
            default:
                return house;
        }

    }
}
