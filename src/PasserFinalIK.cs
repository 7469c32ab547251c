/*
 * Attaches a delivered Item to one of two hold points on a passenger, starts FinalIK hand
 * interactions and later destroys the passenger. getTings picks the hold point by item id, snaps
 * the item to it and starts both hands on the given InteractionObject. It then starts a timer that
 * destroys this GameObject after dieTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using RootMotion.FinalIK;

public class PasserFinalIK : MonoBehaviour
{
    public InteractionSystem interactionSystem;
    public InteractionObject interactionObjectTest;
    public Transform itemTwoPos;
    public Transform itemOnePos;
    public float dieTime = 10.0f;
	void Start ()
    {
    }
	public void getTings(InteractionObject interactionObject,Item item)
    {
        // Post and newspaper items go to itemOnePos; every other id goes to itemTwoPos, both with
        // zero local position and rotation.
        if(item.id == typeId.post||item.id == typeId.newspaper)
        {
            item.transform.parent = itemOnePos;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            item.transform.parent = itemTwoPos;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        // Both hands start on the same InteractionObject, with interrupt set to false.
        interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, interactionObject, false);
        interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, interactionObject, false);
        destroy();
    }

    public void destroy()
    {
        // Started by name, so each call starts another timer for the same destruction.
        StartCoroutine("getDie");
    }

    [ContextMenu("test")]
    public void test()
    {
        interactionSystem.StartInteraction(FullBodyBipedEffector.LeftHand, interactionObjectTest, false);
        interactionSystem.StartInteraction(FullBodyBipedEffector.RightHand, interactionObjectTest, false);
    }

    IEnumerator getDie()
    {
        // With the default dieTime of 10, the passenger disappears ten seconds after the call.
        yield return new WaitForSeconds(dieTime);
        Destroy(this.gameObject);
    }
}
