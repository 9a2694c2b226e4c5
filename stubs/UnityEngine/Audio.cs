// Stand-in for UnityEngine's AudioSource and AudioClip (Unity is not on this machine): no sound is
// made, but a source knows its clip, volume and whether it plays; sound runs in unscaled time and a
// clip that does not loop stops after its length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float position;
        bool playing, paused;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1;
        [field: SerializeField] public bool loop { get; set; }

        // False while paused, as in Unity.
        public bool isPlaying => playing && !paused;

        // From the start; a disabled source or one without a clip does not play.
        public void Play()
        {
            if (clip != null && isActiveAndEnabled)
            {
                position = 0;
                playing = true;
                paused = false;
            }
        }

        public void Stop()
        {
            playing = paused = false;
            position = 0;
        }

        public void Pause()
        {
            paused = playing;
        }

        public void UnPause()
        {
            paused = false;
        }

        void Update()
        {
            if (isPlaying)
            {
                position += Time.unscaledDeltaTime;
                if (clip == null || (position >= clip.length && !loop))
                {
                    Stop();
                }
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
