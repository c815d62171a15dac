/*
 * A bandit companion that appears only once GameSettings lists it as active, which BanditsEscaped
 * does, and that can follow the player between scenes. The static Instance is set only when the
 * player becomes its leader. So a copy loaded with a new scene destroys itself only when a
 * companion carried over from a previous scene already holds Instance.
 */
using Element;
using UnityEngine;

namespace UI.Village.Npc
{
    public class BanditSlingshotVillager : CompanionAbstract
    {
        public static BanditSlingshotVillager Instance;
        
        protected override void Start()
        {
            if (!GameSettings.Instance.IsVillagerActive(VillagerType.BanditSlingshot))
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
