// Stand-in for UnityEngine.Animator (Unity engine, not rebuilt here). Nothing is animated; parameters and states are.
// Parameters: any name (or its StringToHash) may be set; getters return the last value, default 0/false.
// Host API — the states an animator controller would hold:
//   AnimatorState s = animator.AddState(name, length, enterOn, behaviours, params (float time, string method)[] events);
//   s.loop = true;  s.speedParameter = "AttackSpeed";  (optional)
// - A state with enterOn == null is the default state (the first one added; entered at the first step, and after
//   any other state ends). With no default state the animator rests in no state.
// - Each Animator.StepAll (every frame, after NavMeshAgent.StepAll, for enabled animators on active objects), states
//   are checked in the order added: a state is entered when the trigger enterOn is set (the trigger is consumed;
//   re-entering the current state restarts it) or the bool enterOn is true and it is not current. The current state,
//   while held by its bool, blocks states added after it.
// - Then the state's time advances by dt * animator.speed * (float speedParameter, if set); behaviours get
//   OnStateUpdate with normalizedTime = time / length (past 1 as the state goes on); each event method (time in
//   seconds) is called by name on the object's MonoBehaviours when reached (again in every cycle if loop).
// - A trigger-entered state ends after its length unless loop; a bool-entered state ends when its bool turns false;
//   on ending, behaviours get OnStateExit and the default state is entered. Entering a state exits the current one.
// Behaviours get OnStateEnter on entry; each animator uses its own copies of the behaviour objects given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AnimatorState
    {
        public string name;
        public float length = 1f;
        public string enterOn;
        public bool loop;
        public string speedParameter;
        public StateMachineBehaviour[] behaviours = Array.Empty<StateMachineBehaviour>();
        public (float time, string method)[] events = Array.Empty<(float, string)>();
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        readonly List<AnimatorState> _states = new();

        [NonSerialized] Dictionary<int, float> _floats;
        [NonSerialized] Dictionary<int, int> _ints;
        [NonSerialized] Dictionary<int, bool> _bools;
        [NonSerialized] HashSet<int> _triggers;
        [NonSerialized] Dictionary<StateMachineBehaviour, StateMachineBehaviour> _copies;
        [NonSerialized] AnimatorState _current;
        [NonSerialized] bool _heldByBool, _started, _fresh;
        [NonSerialized] float _time;

        Dictionary<int, float> Floats => _floats ??= new();
        Dictionary<int, int> Ints => _ints ??= new();
        Dictionary<int, bool> Bools => _bools ??= new();
        HashSet<int> Triggers => _triggers ??= new();

        public AnimatorState AddState(string name, float length, string enterOn = null,
            StateMachineBehaviour[] behaviours = null, params (float time, string method)[] events)
        {
            var s = new AnimatorState
            {
                name = name, length = length, enterOn = enterOn,
                behaviours = behaviours ?? Array.Empty<StateMachineBehaviour>(), events = events,
            };
            _states.Add(s);
            return s;
        }

        /// <summary>Stable 32-bit FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            var h = 2166136261u;
            foreach (var c in name) h = (h ^ c) * 16777619u;
            return (int)h;
        }

        public void SetTrigger(int id) => Triggers.Add(id);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => Bools[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public bool GetBool(int id) => Bools.GetValueOrDefault(id);
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public void SetFloat(int id, float value) => Floats[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public float GetFloat(int id) => Floats.GetValueOrDefault(id);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public void SetInteger(int id, int value) => Ints[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public int GetInteger(int id) => Ints.GetValueOrDefault(id);
        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _current == null ? default : Info;

        /// <summary>Enters the named state at once.</summary>
        public void Play(string stateName)
        {
            if (_states.Find(s => s.name == stateName) is not { } state) return;
            _started = true;
            Enter(state, false);
        }

        AnimatorStateInfo Info => new()
        {
            normalizedTime = _current.length > 0f ? _time / _current.length : 1f, length = _current.length, loop = _current.loop,
            shortNameHash = StringToHash(_current.name),
        };

        IEnumerable<StateMachineBehaviour> Behaviours(AnimatorState s)
        {
            _copies ??= new(ReferenceEqualityComparer.Instance);
            foreach (var b in s.behaviours)
            {
                if (!_copies.TryGetValue(b, out var copy)) _copies[b] = copy = b.Copy();
                yield return copy;
            }
        }

        void Enter(AnimatorState state, bool heldByBool)
        {
            if (_current != null)
            {
                var leaving = _current;
                var info = Info;
                _current = null;
                foreach (var b in Behaviours(leaving).ToList()) b.OnStateExit(this, info, 0);
            }
            _current = state;
            _heldByBool = heldByBool;
            _time = 0f;
            _fresh = true;
            if (state == null) return;
            var enter = Info;
            foreach (var b in Behaviours(state).ToList()) b.OnStateEnter(this, enter, 0);
        }

        void Step(float dt)
        {
            var fallback = _states.FirstOrDefault(s => s.enterOn == null);
            if (!_started)
            {
                _started = true;
                if (_current == null && fallback != null) Enter(fallback, false);
            }
            foreach (var s in _states)
            {
                if (s.enterOn == null) continue;
                var id = StringToHash(s.enterOn);
                if (s == _current && _heldByBool && GetBool(id)) break;
                if (Triggers.Remove(id)) { Enter(s, false); break; }
                if (s != _current && GetBool(id)) { Enter(s, true); break; }
            }
            var state = _current;
            if (state == null) return;

            var before = _fresh ? -1e-6f : _time;
            _fresh = false;
            _time += dt * speed * (state.speedParameter != null && Floats.TryGetValue(StringToHash(state.speedParameter), out var m) ? m : 1f);
            foreach (var (time, method) in state.events)
            {
                var hits = state.loop && state.length > 0f
                    ? Math.Floor((_time - time) / state.length) - Math.Floor((before - time) / state.length)
                    : before < time && time <= _time ? 1 : 0;
                for (var i = 0; i < hits && _current == state; i++) gameObject.SendMessageToBehaviours(method);
            }
            if (_current != state) return;
            var info = Info;
            foreach (var b in Behaviours(state).ToList()) b.OnStateUpdate(this, info, 0);
            if (_current != state) return;
            if (_heldByBool ? !GetBool(StringToHash(state.enterOn)) : !state.loop && state.enterOn != null && _time >= state.length)
                Enter(fallback, false);
        }

        internal static void StepAll(float dt)
        {
            foreach (var a in LiveComponents.Of<Animator>().ToList())
                if (a.isActiveAndEnabled) a.Step(dt);
        }
    }
}
