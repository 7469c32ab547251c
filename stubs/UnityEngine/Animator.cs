// Stand-in for Unity's Animator and legacy Animation: parameters, layer weights, the state last played and
// the IK goals are kept and answered from; nothing is animated. A played state's normalized time runs with
// the animator's speed, one unit a second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        internal float len;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
        public float normalizedTime { get { return time; } }
        public float length { get { return len; } }
        public bool loop { get { return false; } }
        public float speed { get { return 1f; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, string> layerStates = new Dictionary<int, string>();
        readonly Dictionary<int, float> stateStart = new Dictionary<int, float>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();

        public float speed { get; set; } = 1f;

        static string Key(int hash) { return "#" + hash; }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetBool(int id, bool value) { parameters[Key(id)] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public bool GetBool(int id) { return GetBool(Key(id)); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public void SetFloat(int id, float value) { parameters[Key(id)] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
        public float GetFloat(int id) { return GetFloat(Key(id)); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetInteger(int id, int value) { parameters[Key(id)] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
        public int GetInteger(int id) { return GetInteger(Key(id)); }
        /// <summary>A trigger stays set until ResetTrigger, as nothing here consumes it.</summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetTrigger(int id) { parameters[Key(id)] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void ResetTrigger(int id) { parameters[Key(id)] = false; }

        public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
        public float GetLayerWeight(int layer) { float w; return layerWeights.TryGetValue(layer, out w) ? w : (layer == 0 ? 1f : 0f); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            layerStates[l] = stateName;
            stateStart[l] = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }
        public void Play(int stateHash, int layer = -1, float normalizedTime = 0f) { Play(Key(stateHash), layer, normalizedTime); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        /// <summary>Not Unity API: the state last played on a layer.</summary>
        public string CurrentState(int layer = 0) { string s; return layerStates.TryGetValue(layer, out s) ? s : null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            string s; float start;
            layerStates.TryGetValue(layer, out s);
            stateStart.TryGetValue(layer, out start);
            return new AnimatorStateInfo { state = s, time = (Time.time - start) * speed, len = 1f };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
        public void Update(float deltaTime) { }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { ikPositions[goal] = position; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { ikRotations[goal] = rotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetLookAtWeight(float weight) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float length { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
    }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public sealed class AnimationClip : Object { public float length { get; set; } = 1f; }

    /// <summary>The legacy Animation component: keeps the clip last played.</summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }
        public AnimationState this[string name]
        {
            get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name }; return s; }
        }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { playing = name; isPlaying = true; this[name].enabled = true; return true; }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { isPlaying = false; }
        public void Stop(string name) { if (playing == name) isPlaying = false; }
        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }
}
