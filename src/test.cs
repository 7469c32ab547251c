/*
 * Prints EasyTouch to the console when test1 is called.
 */
using UnityEngine;


public class test : MonoBehaviour {

	void Start ()
    {	
	}

	public void test1()
    {
        print("EasyTouch");
    }
}
