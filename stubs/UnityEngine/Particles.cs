// Stand-in for Unity's ParticleSystem: no particles, Play and the main module's start speed read back, so the game runs under .NET.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxCurve speed = 5f;

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            if (!withChildren) { isPlaying = true; return; }
            foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = true;
        }

        public MainModule main => new MainModule(this);

        // Like Unity's, a struct that writes through to its particle system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSpeed { get => system.speed; set => system.speed = value; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}
