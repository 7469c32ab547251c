// Stand-in for Unity's Animator: parameters, layer weights and the state last played are kept and answered
// from; the IK goals are taken and dropped; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name || (state != null && state.EndsWith("." + name)); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, string> layerStates = new Dictionary<int, string>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }

        public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
        public float GetLayerWeight(int layer) { float w; return layerWeights.TryGetValue(layer, out w) ? w : (layer == 0 ? 1f : 0f); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        /// <summary>
        /// The normalizedTime argument is ignored, and a layer below 0 is stored as layer 0. Unity,
        /// given layer -1, plays the first layer that holds a state of that name.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { layerStates[layer < 0 ? 0 : layer] = stateName; }
        /// <summary>
        /// The transitionDuration argument is ignored, so the state is switched at once on layer 0.
        /// Unity blends into the state over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        /// <summary>Not Unity API: the state last played on a layer.</summary>
        public string CurrentState(int layer = 0) { string s; return layerStates.TryGetValue(layer, out s) ? s : null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = CurrentState(layer) }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
    }
}
