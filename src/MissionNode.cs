/*
 * Drives a tree of mission steps through start, complete and jump calls between child and sibling
 * nodes. Starting a parent starts its first child, or all of its children when parallel.
 * Completing may first complete the parent and then starts a sibling chosen by jumpType. GetExData
 * and SetExData save and restore the settings through the base string data, and jumpType is
 * handled here because the base parser skips enum types.
 */
using UnityEngine;

public class MissionNode : EasyPrefabExData {
    public enum JumpType { NEXT, BACK, JUMP }
    public bool logEvents=false;
    public string nodeName=string.Empty;
    [Header("是否为父节点")]
    public bool isParent=false;
    [Header("是否为并行")]
    public bool isParallel=false;
    [Header("是否自动完成")]
    public bool isAutoComplete=false;
    [Header("完成时完成父节点")]
    public bool isCompleteParent=false;
	public bool isActive = false;
	public bool useJump = true;
    public JumpType jumpType;
    /// <summary>
    /// Sibling index under the same parent, used only when jumpType is JUMP.
    /// </summary>
    public int JumpTo;

    void Start() {
        MissionInit();
    }
    /// <summary>
    /// nodeName is refreshed from the object's name before it is registered, so the saved name is
    /// the current one.
    /// </summary>
    public override void GetExData() {
        base.GetExData();
        // This is stored with the enum's own type name, which the base SetExData does not parse;
        // the override below reads it back.
        RegisterValue<JumpType>(jumpType, "jumpType");
        RegisterValue<int>(JumpTo, "JumpTo");
        RegisterValue<bool>(isParent, "isParent");
        RegisterValue<bool>(isParallel, "isParallel");
        RegisterValue<bool>(isAutoComplete, "isAutoComplete");
        RegisterValue<bool>(isCompleteParent, "isCompleteParent");
        nodeName = gameObject.name;
        RegisterValue<string>(nodeName, "nodeName");
        RegisterValue<bool>(useJump, "useJump");
    }
    /// <summary>
    /// The base pass sets the bool, int and string fields, nodeName included. This pass also
    /// renames the object and maps jumpType text, so "BACK" becomes JumpType.BACK, while any other
    /// text leaves jumpType unchanged.
    /// </summary>
    public override void SetExData(System.Collections.Generic.List<EasyPrefabsStringData> list) {
        base.SetExData(list);
        for (int i = 0; i < list.Count; i++) {
            if(list[i].Name == "nodeName") {
                gameObject.name = list[i].value; 
            }
        }
        for (int i = 0; i < list.Count; i++) {
            if (list[i].Name == "jumpType") {
                if (list[i].value == JumpType.BACK.ToString()) {
                    jumpType = JumpType.BACK;
                }
                if (list[i].value == JumpType.JUMP.ToString()) {
                    jumpType = JumpType.JUMP;
                }

                if (list[i].value == JumpType.NEXT.ToString()) {
                    jumpType = JumpType.NEXT;
                }
            }
        }
    }

	public virtual void MissionInit(){
		if(logEvents)
		Debug.Log (this.GetType ().Name+":"+gameObject.name+" -> MissionInit:"+Time.time,this.gameObject);
	    // Renames the object to nodeName, so an empty nodeName leaves the object with an empty
	    // name.
	    name = nodeName;
	}
	public virtual void MissionStart(){
		if(logEvents)
		Debug.Log (this.GetType ().Name + ":" + gameObject.name + " -> MissionStart:"+Time.time,this.gameObject);
	    isActive = true;
        name = nodeName + "--Running...";
        if (isParent) {
            // A sequential parent starts only its first child; the later children are started by
            // that child's jump when it completes.
            if (!isParallel) {
                if (transform.childCount > 0) {
                    Transform tram = transform.GetChild(0);
                    if(tram.GetComponent<MissionNode>() != null) {
                        tram.GetComponent<MissionNode>().MissionStart();
                    }
                }
            }
            else {
                for (int i = 0; i < transform.childCount; i++) {
                    Transform tram = transform.GetChild(i);
                    if (tram.GetComponent<MissionNode>() != null) {
                        tram.GetComponent<MissionNode>().MissionStart();
                    }
                }
            }
        }

        // Auto-complete runs after the children have been started, within the same call.
        if (isAutoComplete) {
            MissionComplete();
        }
	}

	//任务完成时，触发下一个任务节点
	public virtual void MissionComplete(){
		if(logEvents)
		Debug.Log (this.GetType ().Name + ":" + gameObject.name + " -> MissionComplete:" + Time.time,this.gameObject);
        name = nodeName + "--Done";
        isActive = false;

        // The parent completes, and may jump, before this node's own jump runs.
        if (isCompleteParent) {
            if(transform.parent.GetComponent<MissionNode>()!=null)
            transform.parent.GetComponent<MissionNode>().MissionComplete();
        }

        if (useJump) {
            MissionJump();
        }

    }

    /// <summary>
    /// Indices are sibling positions under the same parent; an index past the end does nothing,
    /// BACK from the first sibling does nothing, and a node without a parent has no sibling to start.
    /// </summary>
    public void MissionJump() {
        if (logEvents)
            Debug.Log(this.GetType().Name + ":" + gameObject.name + " -> MissionJump:" + jumpType +(jumpType==JumpType.JUMP?JumpTo.ToString():string.Empty)+ ":" + Time.time, this.gameObject);
        if (transform.parent == null) {
            return;
        }
        if (jumpType == JumpType.NEXT) {
            if(transform.parent.childCount> transform.GetSiblingIndex()+1) {
                Transform nextTrams = transform.parent.GetChild(transform.GetSiblingIndex() + 1);
                if(nextTrams.GetComponent<MissionNode>()!=null) {
                    nextTrams.GetComponent<MissionNode>().MissionStart();
                }
            }
        }

        if(jumpType == JumpType.BACK) {
            if(transform.GetSiblingIndex()>0 ) {
                Transform nextTrams = transform.parent.GetChild(transform.GetSiblingIndex() -1);
                if (nextTrams.GetComponent<MissionNode>() != null) {
                    nextTrams.GetComponent<MissionNode>().MissionStart();
                }
            }
        }

        if (jumpType == JumpType.JUMP) {
            // A JUMP to this node's own index starts this node again.
            if (transform.parent.childCount>JumpTo) {
                
                Transform nextTrams = transform.parent.GetChild(JumpTo);
                if (nextTrams.GetComponent<MissionNode>() != null) {
                    nextTrams.GetComponent<MissionNode>().MissionStart();
                }
            }
        }
    }
}
