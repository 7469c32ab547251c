/*
 * Destroys its own GameObject dalaySecond seconds after Start runs.
 */
using UnityEngine;
/// <summary>
/// 这个简单的脚本用于销毁一个物体。
/// </summary>
public class DelayDistroy : MonoBehaviour
{
	public float dalaySecond = 10f;
	void Start ()
	{
		Destroy(gameObject,dalaySecond);
	}
	

}
