// Stand-in for UnityEngine.StateMachineBehaviour and AnimatorStateInfo (Unity engine, not rebuilt here).
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        /// <summary>The animator's own copy of a behaviour the host gave a state, as Unity instantiates one per animator.</summary>
        internal StateMachineBehaviour Copy() => (StateMachineBehaviour)MemberwiseClone();
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Time in the state divided by its length; grows past 1 while the state goes on.</summary>
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool loop { get; internal set; }
        public int shortNameHash { get; internal set; }

        public bool IsName(string name) => shortNameHash != 0 && Animator.StringToHash(name) == shortNameHash;
    }
}
