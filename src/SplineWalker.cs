using UnityEngine;

/// <summary>
/// A part of the riding bike that PartyBus.OneKeyChangeToShowBus strips, with the other driving
/// parts, when it turns a bike into a garage show model. No script drives it.
/// </summary>
public class SplineWalker : MonoBehaviour {
}
