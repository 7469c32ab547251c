/*
 * An empty MonoBehaviour whose Start does nothing and which holds no state.
 */
using UnityEngine;

public class MessageIconContral : MonoBehaviour {
    void Start()
    {

    }
	
}
