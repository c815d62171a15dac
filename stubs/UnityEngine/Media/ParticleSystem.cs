// Stand-in for UnityEngine.ParticleSystem (Unity engine, not rebuilt here). No particles: Play/Stop set the playing
// state, which also ends main.duration seconds of Time.time after Play unless main.loop.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        float _duration = 1f;
        bool _loop;
        [System.NonSerialized] float _end = float.NegativeInfinity;

        public MainModule main => new(this);
        public bool isPlaying => Time.time < _end;

        public void Play()
        {
            _end = _loop ? float.PositiveInfinity : Time.time + _duration;
        }

        public void Stop() => _end = float.NegativeInfinity;

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) => _ps = ps;
            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
        }
    }
}
