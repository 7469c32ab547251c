/*
 * Draws a red 0.1-radius gizmo sphere at position plus offset while the object is selected.
 */
using UnityEngine;
public class LanvozaPaintItem : MonoBehaviour
{
    public Vector3 offset;
    public float pivotRang = 0.1f;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + offset, 0.1f);
    }
}
