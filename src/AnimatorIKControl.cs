using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One IK goal of a rig: the hand or foot, the transform it reaches for and how strongly.
/// </summary>
[Serializable]
public class IKConfigure {
    public AvatarIKGoal targetIk;
    public Transform targetTransform;
    public float weight;
}

/// <summary>
/// Pins the Animator's hands and feet to their target transforms each IK pass. A passenger's list
/// holds the same configures as the bike's passenger rig (MotorDriverAnimator.currentPassager), so
/// a weight set through either rig moves both.
/// </summary>
public class AnimatorIKControl : MonoBehaviour {
    public Animator animator;
    public List<IKConfigure> iKConfigures = new List<IKConfigure>();

    public void SetIkControlWeight(float weight) {
        for (int i = 0; i < iKConfigures.Count; i++) {
            iKConfigures[i].weight = weight;
        }
    }

    void OnAnimatorIK(int layerIndex) {
        for (int i = 0; i < iKConfigures.Count; i++) {
            IKConfigure configure = iKConfigures[i];
            animator.SetIKPositionWeight(configure.targetIk, configure.weight);
            animator.SetIKRotationWeight(configure.targetIk, configure.weight);
            animator.SetIKPosition(configure.targetIk, configure.targetTransform.position);
            animator.SetIKRotation(configure.targetIk, configure.targetTransform.rotation);
        }
    }
}
