/*
 * On Awake, spawns replaceObj at this object's position and rotation under the same parent, then
 * destroys this object.
 */
using UnityEngine;

public class Replace : MonoBehaviour
{
    public GameObject replaceObj;

    void Awake()
    {
        Debug.Log("xdcfds");
        GameObject replacement = Instantiate(replaceObj, transform.position, transform.rotation);
        replacement.transform.parent = transform.parent;
        Destroy(this.gameObject);
    }
}
