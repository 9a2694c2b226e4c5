// Stand-in for UnityEngine's legacy Animation (Unity is not on this machine): named states with a
// length, speed, wrap mode and time; playing advances with scaled time and a clip that does not
// repeat stops after its length. Nothing is moved: the clips have no curves here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8
    }

    public sealed class AnimationClip : Object
    {
        // Unity derives the length from the clip's curves; the host sets it here.
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            wrapMode = clip.wrapMode;
        }

        public string name { get; }
        public AnimationClip clip { get; }
        public float length => clip.length;
        public float speed { get; set; } = 1;
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public bool isPlaying => states.Exists(s => s.enabled);

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(newName, clip));
        }

        // Stops the others; a state already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState s in states)
            {
                if (s != state)
                {
                    Rewind(s);
                }
            }
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            states.ForEach(Rewind);
        }

        static void Rewind(AnimationState s)
        {
            s.enabled = false;
            s.time = 0;
        }

        void Update()
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += Time.deltaTime * s.speed;
                bool once = s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once;
                if (once && s.time >= s.length)
                {
                    Rewind(s);
                }
            }
        }

        // States are the clone's own.
        internal override void OnCloned(Component source)
        {
            foreach (AnimationState s in ((Animation)source).states)
            {
                states.Add(new AnimationState(s.name, s.clip) { speed = s.speed, wrapMode = s.wrapMode });
            }
        }
    }
}
