// Stand-in for UnityEngine's ParticleSystem (Unity is not on this machine): no particles, but the
// system knows whether it plays; one that does not loop stops after its duration (scaled time).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float time;

        [field: SerializeField] public bool loop { get; set; } = true;
        [field: SerializeField] public float duration { get; set; } = 5;

        public bool isPlaying { get; private set; }

        // Restarts a stopped system; one already playing goes on.
        public void Play()
        {
            if (!isPlaying)
            {
                time = 0;
                isPlaying = true;
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        void Update()
        {
            if (isPlaying)
            {
                time += Time.deltaTime;
                isPlaying = loop || time < duration;
            }
        }
    }
}
