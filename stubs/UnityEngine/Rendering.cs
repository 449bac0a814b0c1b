// Stand-in for the Unity engine (UnityEngine): renderers, TextMesh, audio, Animator and the legacy
// Animation. Nothing is drawn or heard: they hold and record what they are given; Animation runs its
// clips' time. Written from what the scripts in src/ call; not Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
        /// <summary>The positions, for the host's show.</summary>
        public Vector3[] shownPositions => (Vector3[])positions.Clone();
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; played lists the names of the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<string> played = new List<string>();
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip.name);
            isPlaying = true;
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip c)
        {
            if (c != null) played.Add(c.name);
        }
    }

    /// <summary>Records the state it was last told to play.</summary>
    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        public void Play(string stateName) => currentState = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;
    }

    /// <summary>A clip the host gives: its name and length in seconds.</summary>
    public class AnimationClip : Object
    {
        public float length;
        /// <summary>Loop keeps the clip playing from its start once it passes its length.</summary>
        public WrapMode wrapMode;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        /// <summary>True while it plays.</summary>
        public bool enabled;
        public float length => clip == null ? 0 : clip.length;
    }

    /// <summary>The legacy Animation: each frame the playing state's time moves on by deltaTime;
    /// once it reaches its length the state stops and rewinds, as a clip that plays once does.</summary>
    public class Animation : Behaviour
    {
        /// <summary>The default clip (the first added, unless set).</summary>
        public AnimationClip clip;
        /// <summary>Plays the default clip when it becomes live with nothing playing.</summary>
        public bool playAutomatically = true;
        readonly List<AnimationState> states = new List<AnimationState>();
        bool live;

        static Animation() { Engine.AfterUpdate += Tick; }

        public void AddClip(AnimationClip c, string newName)
        {
            var s = this[newName];
            if (s == null) states.Add(s = new AnimationState { name = newName });
            s.clip = c;
            if (clip == null) clip = c;
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);
        public bool isPlaying => states.Exists(s => s.enabled);
        /// <summary>The playing state and its time, for the host's show.</summary>
        public string playing => states.Find(s => s.enabled) is AnimationState p ? p.name + " at " + p.time.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : "";

        /// <summary>Plays the default clip's state.</summary>
        public bool Play() => clip != null && Play(states.Find(s => s.clip == clip)?.name);

        /// <summary>Plays that state from its current time, stopping the others.</summary>
        public bool Play(string animation)
        {
            var st = animation == null ? null : this[animation];
            if (st == null) return false;
            foreach (var s in states) s.enabled = s == st;
            return true;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0; }
        }

        void Step(bool nowLive)
        {
            if (nowLive && !live && playAutomatically && !isPlaying) Play();
            live = nowLive;
            if (!nowLive) return;
            foreach (var s in states)
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime;
                if (s.time < s.length - 1e-5f) continue;
                if (s.clip.wrapMode == WrapMode.Loop && s.length > 0) s.time %= s.length;
                else { s.enabled = false; s.time = 0; }
            }
        }

        static void Tick()
        {
            foreach (var g in Engine.objects.ToArray())
                foreach (var a in g.GetComponents<Animation>())
                    a.Step(!g.destroyed && g.activeInHierarchy && a.enabled);
        }
    }
}
