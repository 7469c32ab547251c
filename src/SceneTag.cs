/*
 * Holds a LayerMask set in the inspector; Start and Update are empty.
 */
using UnityEngine;

/// <summary>
/// 这个脚本用于制作场景模拟地面的层。
/// </summary>
public class SceneTag : MonoBehaviour
{
	public LayerMask layer;
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
