using Events.Event;
using Quests.BanditsQuest;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI.Village.Npc
{
    /// <summary>
    /// Villager that can join the player: its WarriorCore follows and fights for the leader. A
    /// dismissed companion is destroyed at the next scene change.
    /// </summary>
    public abstract class CompanionAbstract : MonoBehaviour
    {
        [SerializeField] protected WarriorCore warriorCore;

        [Header("Events")]
        [SerializeField] protected VillagerTypeEvent onNewCompanionJoin;
        [SerializeField] protected VillagerTypeEvent onNoLongerCompanion;

        public WarriorCore WarriorCore => warriorCore;
        public bool IsNeedDestroyAfterChangeScene { get; set; }

        /// <summary>
        /// Subscribed in Awake, so a companion that its own Start hides at once is covered too.
        /// </summary>
        private void Awake()
        {
            SceneManager.activeSceneChanged += OnActiveSceneChanged;
        }

        protected virtual void Start()
        {
        }

        private void OnDestroy()
        {
            SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        }

        /// <summary>
        /// Only a companion kept by DontDestroyOnLoad lives to see this; it is removed once dismissed.
        /// </summary>
        private void OnActiveSceneChanged(Scene current, Scene next)
        {
            if (IsNeedDestroyAfterChangeScene)
                Destroy(gameObject);
        }

        public abstract void SetPlayerAsLeader();

        public abstract void UnsetPlayerAsLeader();
    }
}
