// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, Animator and WrapMode: no poses, only which clip
// plays and its time, advanced each frame (EngineLoop.LateTick). There are no clip files: a clip asked for by name is
// a placeholder of 1 s; a layout may list clips in the stand-in field `clips` as "name", "name:seconds" or
// "name:seconds:WrapMode" (e.g. "walk:0.8:Loop").
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return clip.length; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public string[] clips;
        List<AnimationState> states;

        static Animation()
        {
            EngineLoop.LateTick += Tick;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public IEnumerator GetEnumerator() { return States().ToArray().GetEnumerator(); }

        public AnimationClip GetClip(string name) { return State(name).clip; }

        public void AddClip(AnimationClip clip, string newName)
        {
            States().RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
        }

        public bool Play() { return clip != null && Play(clip.name); }

        // Stops the others; a state that is already playing goes on from its time, as in Unity.
        public bool Play(string animation)
        {
            AnimationState state = State(animation);
            foreach (AnimationState s in states)
            {
                if (s != state)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        // No blending here: the fade ends at once.
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

        public bool IsPlaying(string name) { return States().Exists(s => s.enabled && s.name == name); }

        public void Stop()
        {
            foreach (AnimationState s in States())
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in States())
            {
                s.time = 0f;
            }
        }

        // Applies the pose at the states' times: there is no pose here.
        public void Sample() { }

        void OnEnable()
        {
            if (playAutomatically && clip != null)
            {
                Play();
            }
        }

        List<AnimationState> States()
        {
            if (states == null)
            {
                states = new List<AnimationState>();
                foreach (string spec in clips ?? new string[0])
                {
                    string[] part = spec.Split(':');
                    AnimationClip c = new AnimationClip { name = part[0] };
                    c.length = part.Length > 1 ? float.Parse(part[1], System.Globalization.CultureInfo.InvariantCulture) : 1f;
                    c.wrapMode = part.Length > 2 ? (WrapMode)Enum.Parse(typeof(WrapMode), part[2]) : wrapMode;
                    AddClip(c, c.name);
                }
                if (clip != null && states.Find(s => s.name == clip.name) == null)
                {
                    AddClip(clip, clip.name);
                }
            }
            return states;
        }

        AnimationState State(string name)
        {
            AnimationState state = States().Find(s => s.name == name);
            if (state == null)
            {
                AddClip(new AnimationClip { name = name, wrapMode = wrapMode }, name);
                state = states[states.Count - 1];
            }
            return state;
        }

        static void Tick(float dt)
        {
            foreach (Component c in Messages.components.ToArray())
            {
                if (c is Animation a && a.states != null && a.isActiveAndEnabled)
                {
                    foreach (AnimationState s in a.states)
                    {
                        if (s.enabled)
                        {
                            s.time += dt * s.speed;
                            // Once (and Default) ends at the clip's end; ClampForever holds there; Loop and PingPong go on.
                            if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && s.time >= s.length)
                            {
                                s.enabled = false;
                                s.time = 0f;
                            }
                            else if (s.wrapMode == WrapMode.ClampForever)
                            {
                                s.time = Mathf.Min(s.time, s.length);
                            }
                        }
                    }
                }
            }
        }
    }

    // The state that Play names and its time; layers and parameters are not kept.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string state;
        internal float normalizedTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }
}
