// Stand-in for Final IK's interaction system (RootMotion.FinalIK), as PasserFinalIK.cs uses it: an
// InteractionSystem keeps the interaction object last started on each effector; it poses no body by itself,
// so an interaction never runs out and nothing is left to interrupt.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector { LeftHand, RightHand }

    public class InteractionObject : MonoBehaviour { }

    public class InteractionSystem : MonoBehaviour
    {
        readonly Dictionary<FullBodyBipedEffector, InteractionObject> interactions = new Dictionary<FullBodyBipedEffector, InteractionObject>();

        public bool StartInteraction(FullBodyBipedEffector effectorType, InteractionObject interactionObject, bool interrupt)
        {
            if (interactionObject == null) return false;
            interactions[effectorType] = interactionObject;
            return true;
        }

        public InteractionObject GetInteractionObject(FullBodyBipedEffector effectorType)
        {
            InteractionObject interactionObject;
            return interactions.TryGetValue(effectorType, out interactionObject) ? interactionObject : null;
        }
    }
}
