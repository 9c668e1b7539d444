// Stand-in for Unity's engine: Animator keeps its parameters and state, Animation its playing clip; nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // The host prints these: the parameters set so far (triggers stay set) and the state last played.
        public IReadOnlyDictionary<string, object> Parameters => values;
        public string CurrentState { get; private set; }

        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void Play(string stateName, int layer = -1) => CurrentState = stateName;

        // A clip's curve that writes the float parameter of its name, as Unity's animator does: while the
        // bool parameter is set, the float is 1 in each frame in which a period (from offset) begins, else 0.
        readonly List<(string param, string whileBool, float period, float offset)> curves = new List<(string, string, float, float)>();
        readonly Dictionary<string, float> curveTime = new Dictionary<string, float>();
        public void AddCurve(string parameter, string whileBool, float period, float offset) => curves.Add((parameter, whileBool, period, offset));

        void LateUpdate()
        {
            foreach (var (param, whileBool, period, offset) in curves)
            {
                bool on = GetBool(whileBool);
                float before = curveTime.TryGetValue(param, out float t) ? t : 0f, now = on ? before + Time.deltaTime : 0f;
                curveTime[param] = now;
                values[param] = on && Mathf.Floor((now - offset) / period) > Mathf.Floor((before - offset) / period) ? 1f : 0f;
            }
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<AnimationClip> clips = new List<AnimationClip>();
        [System.NonSerialized] string playing;
        [System.NonSerialized] float started, length;

        public bool isPlaying => playing != null && Time.time - started < length;
        public string PlayingClip => isPlaying ? playing : null;

        public void AddClip(AnimationClip clip, string newName) => clips.Add(new AnimationClip { name = newName, length = clip.length });
        public AnimationClip GetClip(string name) => clip != null && clip.name == name ? clip : clips.Find(c => c.name == name);

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            AnimationClip c = GetClip(name);
            if (c == null) return false;
            playing = name;
            length = c.length;
            started = Time.time;
            return true;
        }
        public void Stop() => playing = null;

        void OnDisable() => Stop();
    }
}
