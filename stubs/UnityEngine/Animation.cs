// Stands in for the game engine's legacy Animation component: named states over clips, each with
// speed, layer and enabled; Play, CrossFade and Blend, recorded for the host in 'played'.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode = WrapMode.Once;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float speed = 1, time, weight;
        public int layer;
        public bool enabled;
        internal float fade; // weight change per second while cross-fading
    }

    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        // Each copy of a component keeps states of its own, made from its clips when first needed.
        [NonSerialized] List<AnimationState> states;
        // "Play name", "CrossFade name" or "Blend name", each call that changed what plays.
        public readonly List<string> played = new List<string>();

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); states = null; }

        List<AnimationState> States
        {
            get
            {
                if (states == null) states = clips.ConvertAll(c => new AnimationState { clip = c, name = c.name });
                return states;
            }
        }

        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled && s.fade >= 0; }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState o in States) if (o.layer == s.layer && o != s) { o.enabled = false; o.weight = 0; }
            s.enabled = true; s.time = 0; s.weight = 1; s.fade = 0;
            Record("Play " + animation);
            return true;
        }

        // Fades this state in and the others of its layer out over fadeLength seconds.
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            AnimationState s = this[animation];
            if (s == null) return;
            foreach (AnimationState o in States) if (o.layer == s.layer && o != s && o.enabled) o.fade = -1 / fadeLength;
            FadeIn(s, fadeLength, "CrossFade ");
        }

        // Fades this state in over 0.3 seconds and leaves the others of its layer playing.
        public void Blend(string animation)
        {
            AnimationState s = this[animation];
            if (s != null) FadeIn(s, 0.3f, "Blend ");
        }

        void FadeIn(AnimationState s, float fadeLength, string call)
        {
            if (!s.enabled) { s.enabled = true; s.time = 0; }
            s.fade = 1 / fadeLength;
            Record(call + s.name);
        }

        void Record(string entry) { if (played.Count == 0 || played[played.Count - 1] != entry) played.Add(entry); }

        // Advances the playing states; a clip that plays once stops at its end.
        internal void Step(float deltaTime)
        {
            foreach (AnimationState s in States)
            {
                if (!s.enabled) continue;
                s.time += deltaTime * s.speed;
                s.weight = Mathf.Clamp(s.weight + s.fade * deltaTime, 0, 1);
                if (s.fade < 0 && s.weight <= 0 || s.clip.wrapMode == WrapMode.Once && s.time >= s.clip.length) { s.enabled = false; s.fade = 0; s.weight = 0; }
            }
        }
    }

    public partial class Component
    {
        public Animation animation { get { return GetComponent<Animation>(); } }
    }
}
