using UnityEngine;

/// <summary>
/// The driving vehicle's rigidbody debug display; a show model has none
/// (PartyBus.OneKeyChangeToShowBus removes it).
/// </summary>
public class RigidbodyInfoShow : MonoBehaviour
{
}
