using UnityEngine;

/// <summary>
/// 这个脚本用于炸弹显示时抓取guideReward然后更改预制体。
/// </summary>
public class ChangePrefab : MonoBehaviour
{
	public GameObject prefab;
	private GuideNodeReward[] lists;

	[ContextMenu("changePrefab")]
	public void changePrefab ()
	{
        // Editor tool: places one prefab copy under this object for each GuideNodeReward, copying
        // its local position and rotation.
        lists =  GameObject.FindObjectsOfType<GuideNodeReward>();

        for(int i = 0;i<lists.Length;i++)
        {
        	GameObject o = Instantiate(prefab) as GameObject;
        	o.transform.parent = transform;
        	o.transform.localPosition = lists[i].transform.localPosition;
        	o.transform.localRotation = lists[i].transform.localRotation;
        }
	}
}
