// Stands in for UnityEngine.ParticleSystem: a component that only records whether it plays; no
// particles are simulated or drawn. Called members only.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
