/*
 * Captures a hierarchy of prefab instances under this object and rebuilds it from the captured
 * data. GetNowData walks the children that carry EasyPrefabNode into a temporary tree, then
 * flattens it in pre-order into nodeList, with each entry's depth, local transform, prefab, extra
 * field data and point data. LoadAsset and AsyncLoadAsset destroy the current node children,
 * instantiate each entry under the latest instance one level up, and apply point data once all
 * instances exist. A prefab is known only for an instance that the previous load recorded in
 * nodeList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用于key组合的字符串方便存取
/// </summary>
[Serializable]
public class EasyPrefabNodeData
{
    //name
    public string name;

    //位置
    public Vector3 position;

    //角度
    public Vector3 angle;

    //缩放
    public Vector3 scale;

    //层级
	public int depth;

    // PrefabGameObject;
    public GameObject prefab;

    /// <summary>
    /// Name, type and value triples read from an EasyPrefabExData on the instance and written back
    /// to it after instantiation.
    /// </summary>
    public List<EasyPrefabsStringData> exData;

    //管理类型
    public List<EasyPrefabPointData> pointDataList = new List<EasyPrefabPointData>();


    /// <summary>
    /// 是否为子物体的第一个物体
    /// </summary>
    public bool isFirsrOfChild = false;

    //实例化的自身
    public GameObject instance;
}


/// <summary>
/// This nested form is built only while GetNowData reads the scene; list holds the child nodes.
/// </summary>
public class EasyPrefabNodeDataTree {
    //name
    public string name;

    //位置
    public Vector3 position;

    //角度
    public Vector3 angle;

    //缩放
    public Vector3 scale;

    // PrefabGameObject;
    public GameObject prefab;

    //只实例化的自己
    public GameObject instance;

    public List<EasyPrefabsStringData> exData;
    // sublist
    public List<EasyPrefabNodeDataTree> list = new List<EasyPrefabNodeDataTree>();

}
public class EasyPrefabNode : MonoBehaviour
{
    /// <summary>
    /// When set, GetNowData records this node but reads none of its descendants.
    /// </summary>
    public bool CreatBySelf = false;

    public bool AutoCreat = false;
    /// <summary>
    /// 节点的名称，用于创建文件
    /// </summary>
	public string assetName=string.Empty;

    //创建的prefabas 方便添加tag
    public string tag1 = string.Empty;
    public string tag2 = string.Empty;
    public string tag3 = string.Empty;


    /// <summary>
    /// A single pivot is shared by every EasyPrefabNode and created on first load. It is posed with
    /// an entry's local values so that its world pose can be passed to Instantiate.
    /// </summary>
    public static Transform assetTargetPivot=null;
    /// <summary>
    /// 临时所有节点的集合
    /// </summary>
    public List<EasyPrefabNodeData> nodeList = new List<EasyPrefabNodeData>();
    private void Start()
    {
        if (AutoCreat) {
            StartCoroutine(AsyncLoadAsset());
        }
    }

    /// <summary>
    /// All the work runs before the single yield, so the rebuild finishes in the coroutine's first
    /// step.
    /// </summary>
    private System.Collections.IEnumerator AsyncLoadAsset()
    {
        CleanNodes();
        // Slot d is the parent for entries at depth d, and an instance made at depth d takes slot
        // d+1. For depths 0,1,1,0,1: entry 0 goes under this object, entries 1 and 2 go under
        // entry 0, entry 3 goes under this object and entry 4 goes under entry 3. A depth may
        // exceed the previous kept depth by at most one, and the pre-order list satisfies this.
        List<Transform> _transforms = new List<Transform> { transform };

        int nowdepth = 0;



        for (int i = 0; i < nodeList.Count; i++) {

            // A skipped null prefab does not update _transforms, so its children attach to the
            // previous node at that depth; it keeps no instance, so no point data is applied to it.
            if (nodeList[i].prefab == null) {
                Debug.LogError("Prafab :" + nodeList[i].name + " is null");
                nodeList[i].instance = null;
                continue;
            }

            nowdepth = nodeList[i].depth;

            GameObject instance = null;
            if (EasyPrefabNode.assetTargetPivot == null) {
                EasyPrefabNode.assetTargetPivot = (new GameObject(typeof(EasyPrefabNode)+"_LoadAssetPivot")).transform;
            }
            // Posing the pivot locally under the target parent turns the recorded local values
            // into the world position and rotation used by Instantiate.
            EasyPrefabNode.assetTargetPivot.transform.parent = _transforms[nowdepth];
            EasyPrefabNode.assetTargetPivot.transform.localPosition = nodeList[i].position;
            EasyPrefabNode.assetTargetPivot.transform.localEulerAngles = nodeList[i].angle;
            EasyPrefabNode.assetTargetPivot.transform.localScale = nodeList[i].scale;

            instance = GameObject.Instantiate(nodeList[i].prefab, EasyPrefabNode.assetTargetPivot.position, EasyPrefabNode.assetTargetPivot.rotation);
            // Assigning parent keeps the world pose, so the local values match the recorded ones.
            // Scale is copied afterwards because Instantiate was given only position and rotation.
            instance.transform.parent = _transforms[nowdepth];
            instance.transform.localScale = EasyPrefabNode.assetTargetPivot.localScale;
            
            nodeList[i].instance = instance;

            EasyPrefabExData targetExData= instance.GetComponent<EasyPrefabExData>();
            if (targetExData!=null) {
                targetExData.SetExData(nodeList[i].exData);
            }


            if (_transforms.Count <= nowdepth + 1) {
                _transforms.Add(instance.transform);
            }
            else {
                _transforms[nowdepth + 1] = instance.transform;
            }


        }

        SetEasyPrefabPointData();
        // Moves the shared pivot back to the scene root so that it is not left inside the rebuilt
        // hierarchy.
        if (EasyPrefabNode.assetTargetPivot!=null)
        EasyPrefabNode.assetTargetPivot.parent = null;
        yield return 0;
        
    }
    /// <summary>
    /// 加载资源
    /// </summary>
    public void LoadAsset()
    {
        CleanNodes();
        List<Transform> _transforms = new List<Transform> { transform };
        int nowdepth = 0;

        for (int i = 0; i < nodeList.Count; i++) {
            nowdepth = nodeList[i].depth;
            // Every entry is instantiated here, and a null prefab makes Instantiate throw, which
            // ends the load at that entry.
            GameObject instance = GameObject.Instantiate(nodeList[i].prefab);
            nodeList[i].instance = instance;
            instance.transform.SetParent(_transforms[nowdepth]);
            instance.transform.localPosition = nodeList[i].position;
            instance.transform.localEulerAngles = nodeList[i].angle;
            instance.transform.localScale = nodeList[i].scale;
            if(instance.GetComponent<EasyPrefabExData>()!=null) {
                instance.GetComponent<EasyPrefabExData>().SetExData(nodeList[i].exData);
            }
            if (_transforms.Count <= nowdepth + 1) {
                _transforms.Add(instance.transform);
            }
            else {
                _transforms[nowdepth + 1] = instance.transform;
            }
        }
        SetEasyPrefabPointData();
        if (EasyPrefabNode.assetTargetPivot != null)
            EasyPrefabNode.assetTargetPivot.parent = null;
    }

    /// <summary>
    /// 获取当前节点的数据
    /// </summary>
    public void GetNowData()
    {

        List<EasyPrefabNodeDataTree> list = new List<EasyPrefabNodeDataTree>();

        for (int i = 0; i < transform.childCount; i++) {
            EasyPrefabNodeDataTree data = new EasyPrefabNodeDataTree();

            Transform child = transform.GetChild(i);
            if (child.GetComponent<EasyPrefabNode>() != null) {
                data.instance = child.gameObject;
                // At this point nodeList still describes the last load.
                data.prefab = PrefabOf(child.gameObject);
                data.name = child.GetComponent<EasyPrefabNode>().assetName;
                data.position = child.localPosition;
                data.angle = child.localEulerAngles;
                data.scale = child.localScale;

                if(child.GetComponent<EasyPrefabExData>()!=null) {
                    // GetExData refreshes dataList first; data.exData then refers to that same
                    // list rather than a copy.
                    child.GetComponent<EasyPrefabExData>().GetExData();
                    data.exData = child.GetComponent<EasyPrefabExData>().dataList;
                }
            
                if (!child.GetComponent<EasyPrefabNode>().CreatBySelf) {
                    ReadFromTransfrom(child, data);
                }
                list.Add(data);
            }
        }
        // nodeList is replaced only after the walk, because PrefabOf reads the old list during it.
        nodeList = new List<EasyPrefabNodeData>();
        TreeDataToUseData(list, 0);
    }

    // The prefab an instance was built from, as the node list that built it records.
    private GameObject PrefabOf(GameObject instance) {
        EasyPrefabNodeData built = nodeList.Find(n => n.instance == instance);
        return built != null ? built.prefab : null;
    }

    private void SetEasyPrefabPointData() {
        for (int i=0;i< nodeList.Count;i++) {
            // Only entries that have recorded points and a live instance are applied, and the
            // stored list object itself is handed to the point before SetData runs.
            if (nodeList[i].pointDataList.Count > 0 && nodeList[i].instance != null) {
               EasyPrefaPoint effectPoint = nodeList[i].instance.GetComponent<EasyPrefaPoint>();
                if (effectPoint != null) {
                    effectPoint.dataList = nodeList[i].pointDataList;
                    effectPoint.SetData();
                }
            }
        }
    }

    /// <summary>
    /// 从当前节点读取数据
    /// </summary>
    /// <param name="tram"></param>
    /// <param name="parentNode"></param>
    private void ReadFromTransfrom(Transform tram, EasyPrefabNodeDataTree parentNode)
    {
        // Recurses in the same way as GetNowData's loop: each EasyPrefabNode child is added to
        // parentNode.list, and the walk goes deeper unless that child is CreatBySelf.
        for (int i = 0; i < tram.childCount; i++)
        {
            EasyPrefabNodeDataTree data = new EasyPrefabNodeDataTree();

            Transform child = tram.GetChild(i);
			EasyPrefabNode prefabNode = child.GetComponent<EasyPrefabNode>();
			if(prefabNode!=null)
			{
				data.instance = child.gameObject;
				data.prefab = PrefabOf(child.gameObject);
				data.name=child.GetComponent<EasyPrefabNode>().assetName;
				data.position=child.localPosition;
				data.angle=child.localEulerAngles;
				data.scale=child.localScale;

				EasyPrefabExData exData=	child.GetComponent<EasyPrefabExData>();
				if(exData!=null) {
					exData.GetExData();
					data.exData=exData.dataList;
				}
				if(!prefabNode.CreatBySelf)
				{
					ReadFromTransfrom(child,data);
				}
				parentNode.list.Add(data);
			}

        }
    }
    /// <summary>
    /// 将树形结构的数据，转化为方便存储的数据
    /// </summary>
    /// <param name="_list"></param>
    /// <param name="_depth"></param>
    private void TreeDataToUseData(List<EasyPrefabNodeDataTree> _list,int _depth)
    {

        // Flattens in pre-order, with each parent placed before its children. A top-level A with
        // children B and C, followed by D, gives A at depth 0, B at 1, C at 1 and D at 0;
        // isFirsrOfChild is set on A and B.
        for (int i = 0; i < _list.Count; i++) {
            EasyPrefabNodeData data = new EasyPrefabNodeData();
            data.name = _list[i].name;
            data.position = _list[i].position;
            data.angle = _list[i].angle;
            data.scale = _list[i].scale;

            data.prefab = _list[i].prefab;
            data.depth = _depth;
            data.exData = _list[i].exData;
            data.pointDataList.Clear();
            // SaveData returns early on a point that is not flagged parent, and that point's
            // existing dataList is then copied as it stands.
            EasyPrefaPoint point = _list[i].instance.GetComponent<EasyPrefaPoint>();
            if (point!=null) {
                point.SaveData();
                data.pointDataList.AddRange(point.dataList);
            }
            if (i == 0) {
                data.isFirsrOfChild = true;
            }

            nodeList.Add(data);
            TreeDataToUseData(_list[i].list, _depth + 1);
        }
    }
    /// <summary>
    /// 清除所有节点子节点,只清除pf
    /// </summary>
    public void CleanNodes()
    {
        // Children are copied into an array first so the loop does not depend on the live child
        // list. Destroy takes effect at the end of the frame, so the old nodes remain until then.
        Transform[] childTrans = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            childTrans[i] = transform.GetChild(i);
        }

        for (int i = 0; i < childTrans.Length; i++)
        {
            Transform child = childTrans[i];
            if (child.GetComponent<EasyPrefabNode>()!=null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void FreashAssetName()
    {
        assetName= gameObject.name;
    }
}
