using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 路径点;
/// </summary>
public class SimplePath : MonoBehaviour {
    /// <summary>
    /// Order matters: walkers start at the last entry and move toward the first.
    /// </summary>
    public List<GameObject> pathPoints;

	// Use this for initialization
	void Start () {
	
	}

	
}
