using UnityEngine;

/// <summary>
/// The garage camera's pose for a show model, kept on the model (PartyBus.OneKeyChangeToShowBus
/// copies it from the model it takes its place from).
/// </summary>
public class ShowCarCameraInfo : MonoBehaviour
{
    public Vector3 targetPosition;
    public Quaternion targetRotation;
}
