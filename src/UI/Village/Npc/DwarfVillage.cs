/*
 * The dwarf companion, activated by FirstActBossEnd, that can follow the player between scenes.
 * Start hides it only in the scene named Village while the dwarf is not yet active; in any other
 * scene it stays. Instance is set only once the player leads it, and from then on other copies
 * destroy themselves.
 */
using Element;
using UnityEngine;

namespace UI.Village.Npc
{
    public class DwarfVillage : CompanionAbstract
    {
        public static DwarfVillage Instance;
        protected override void Start()
        {
            // Both conditions must hold, so an inactive dwarf placed in a non-village scene still
            // starts normally.
            if (!GameSettings.Instance.IsVillagerActive(VillagerType.Dwarf) && GameSettings.Instance.IsSceneByName("Village"))
            {
                gameObject.SetActive(false);
                return;
            }

            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }

            base.Start();
        }
        
        public override void SetPlayerAsLeader()
        {
            // Holding Instance marks this object as the one travelling with the player. Together
            // with DontDestroyOnLoad, this lets it outlive scene loads while fresh copies remove
            // themselves.
            Instance = this;
            IsNeedDestroyAfterChangeScene = false;
            warriorCore.SetPlayerAsLeader();
            warriorCore.SetWarriorState(true);
            onNewCompanionJoin.Raise(new VillagerTypeEntity(warriorCore.VillagerType));
            DontDestroyOnLoad(gameObject);
        }
        
        public override void UnsetPlayerAsLeader()
        {
            // Clearing the static reference means a copy in the next scene is no longer destroyed
            // as a duplicate.
            Instance = null;
            IsNeedDestroyAfterChangeScene = true;
            warriorCore.UnsetPlayerAsLeader();
            warriorCore.SetWarriorState(false);
            onNoLongerCompanion.Raise(new VillagerTypeEntity(warriorCore.VillagerType));
        }
    }
}
