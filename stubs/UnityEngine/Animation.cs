// Stand-in for Unity's animation parts (Animation, Animator, controllers, clips, curves): nothing moves, the calls are recorded and read back, so the game runs under .NET.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object { }

    public class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name }; return s; }
        }

        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// Always true and nothing plays; Unity's Animation.Play returns false when it has no clip
        /// of that name.
        /// </summary>
        public bool Play(string animation) => true;
        /// <summary>
        /// Switches at once, with no fade.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Linear between keys, clamped to the end keys; a curve without keys gives 1.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 1f;
            if (time <= keys[0].time) return keys[0].value;
            // Unity's curves interpolate with each key's tangents, not in straight lines as here.
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController() { }
        // The clips' animation events by state (time, function), as the host's assets hold them: Animator.Play calls them on the object's scripts.
        public readonly Dictionary<string, (float time, string function)[]> events = new Dictionary<string, (float time, string function)[]>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly List<AnimationClipPair> pairs = new List<AnimationClipPair>();

        public AnimatorOverrideController() { }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get { var p = pairs.Find(x => x.originalClip.name == name); return p == null ? null : p.overrideClip ?? p.originalClip; }
            set { var p = pairs.Find(x => x.originalClip.name == name); if (p == null) pairs.Add(p = new AnimationClipPair { originalClip = new AnimationClip { name = name } }); p.overrideClip = value; }
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { var p = pairs.Find(x => x.originalClip == clip); return p == null ? clip : p.overrideClip ?? clip; }
            set { var p = pairs.Find(x => x.originalClip == clip); if (p == null) pairs.Add(p = new AnimationClipPair { originalClip = clip }); p.overrideClip = value; }
        }

        public AnimationClipPair[] clips => pairs.ConvertAll(p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToArray();
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName)
        {
            state = stateName;
            if (runtimeAnimatorController != null && runtimeAnimatorController.events.TryGetValue(stateName, out var clip))
                foreach (var e in clip)
                    foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true))
                        if (mb.gameObject == gameObject && mb.GetType().GetMethod(e.function, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) is var m && m != null)
                            mb.StartCoroutine(Event(mb, m, e.time));
        }

        System.Collections.IEnumerator Event(MonoBehaviour mb, System.Reflection.MethodInfo m, float time)
        {
            yield return updateMode == AnimatorUpdateMode.UnscaledTime ? new WaitForSecondsRealtime(time) : (object)new WaitForSeconds(time);
            m.Invoke(mb, null);
        }

        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        /// <summary>
        /// Parameters are only stored: setting them never moves the state, unlike Unity's state
        /// machine, whose transitions read them.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }
}
