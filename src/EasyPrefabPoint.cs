/*
 * Records, under a point flagged as parent, the local position, rotation and scale of the other
 * points in its subtree, each keyed by a slash path relative to that parent, and writes them back
 * later by finding each path again. SaveData builds the list and SetData replays it. Nested
 * parent-flagged points and everything below them are left out, so each of those keeps its own
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EasyPrefabPointData {
    public string path;
    public Vector3 position;
    public Vector3 angle;
    public Vector3 scale;
    /// <summary>
    /// target must lie below parentnode; names are prepended while walking upward, so C under B
    /// under P gives the path "B/C".
    /// </summary>
    public EasyPrefabPointData(Transform parentnode,Transform target) {
        Transform final = target;
        path = target.name;
        while(target.transform.parent!= parentnode) {
            path = target.transform.parent.name + "/" + path;
            target = target.transform.parent;
        }
        position = final.transform.localPosition;
        angle = final.transform.localEulerAngles;
        scale = final.transform.localScale;
    }
    public void ApplyData(Transform parentnode) {
        if (string.IsNullOrEmpty(path)) {
            return;
        }
        // Find resolves the path relative to parentnode, so renaming any object on the path stops
        // the match and logs an error instead.
        Transform findTarget = parentnode.Find(path);
        if (findTarget != null) {
            findTarget.transform.localPosition = position;
            findTarget.transform.localRotation = Quaternion.Euler(angle);
            findTarget.transform.localScale = scale;

        }
        else {
            Debug.LogError(parentnode.name + " didn't had child :" + path,parentnode);
        }
    }
}
public class EasyPrefaPoint : MonoBehaviour {
    public bool parent = false;
    public List<EasyPrefabPointData> dataList = new List<EasyPrefabPointData>();
    [ContextMenu("SaveData")]
    public void SaveData() {
        if (!parent) {
            return;
        }
        dataList.Clear();
        List<EasyPrefaPoint> list = new List<EasyPrefaPoint>();
        // This includes this object's own point, which both loops skip, and leaves out points on
        // inactive objects.
        list.AddRange(gameObject.GetComponentsInChildren<EasyPrefaPoint>());
        for (int i=0;i< list.Count;i++) {
            if (list[i] == this) {
                continue;;
            }
            // Removing a nested root drops it and its whole subtree. GetComponentsInChildren lists
            // children after their parent, so the next remaining entry slides into index i, and
            // i-- makes the loop visit it.
            if (list[i].parent) {
               EasyPrefaPoint[] targetlist= list[i].GetComponentsInChildren<EasyPrefaPoint>();
                for(int j=0;j<targetlist.Length;j++) {
                    list.Remove(targetlist[j]);
                }
                i--;
            }
        }
        for (int i = 0; i < list.Count; i++) {
            if (list[i] == this) {
                continue;
            }
            if (!list[i].parent) {
                dataList.Add(new EasyPrefabPointData( transform,list[i].transform));
            }
        }
    }
    [ContextMenu("SetData")]
    public void  SetData() {
        if (!parent) {
            return;
        }
        for (int i=0;i< dataList.Count;i++) {
            dataList[i].ApplyData( transform);
        }
    }
}
