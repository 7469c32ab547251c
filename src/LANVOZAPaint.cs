/*
 * Holds only serialized settings, no behaviour: painting and snap flags, x and z snap steps, an
 * offset, the paint object, sounds, a preview, reset transform values and a group list.
 */
using UnityEngine;
using System.Collections.Generic;
public class LANVOZAPaint : MonoBehaviour
{
  
    public bool paintting;
    public bool issnap;
    public float xsnap =1;
    public float zsnap =1;
    public Vector3 offset = Vector3.zero;
    public GameObject paint;
    public int paintlay ;
    public AudioSource addSound;
    public AudioSource changeSound;
    public GameObject paintview;
    public Vector3 resetScale;
    public Quaternion resetRotation;
    public GameObject group;
    public List<GameObject> groupitems = new List<GameObject>();
}
