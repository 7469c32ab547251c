/*
 * Editor context-menu tool. For every GuideNodeReward in the scene, it instantiates the prefab
 * under this object and copies that reward's local position and rotation.
 */
using UnityEngine;

/// <summary>
/// 这个脚本用于炸弹显示时抓取guideReward然后更改预制体。
/// </summary>
public class ChangePrefab : MonoBehaviour
{
	public GameObject prefab;
	private GuideNodeReward[] rewards;

	[ContextMenu("changePrefab")]
	public void changePrefab ()
	{
        rewards =  GameObject.FindObjectsOfType<GuideNodeReward>();

        for(int i = 0;i<rewards.Length;i++)
        {
        	GameObject copy = Instantiate(prefab);
        	copy.transform.parent = transform;
        	// The reward's local values are applied relative to this transform, so they match the
        	// reward's placement only when both share the same parent frame.
        	copy.transform.localPosition = rewards[i].transform.localPosition;
        	copy.transform.localRotation = rewards[i].transform.localRotation;
        }
	}
}
