/*
 * On Start, asks the MissionControlCenter singleton to set up mission icons and garage missions.
 * Two editor context-menu tools keep MissionBaseNode ids and hierarchy order matching.
 */
using System.Collections.Generic;
using UnityEngine;
using eeGames.Widget;

public class Missions : MonoBehaviour {

	void Start () 
	{
        MissionControlCenter.single.initMissionIcons();
        MissionControlCenter.single.initgarageMissions();
	}
    [ContextMenu("setMissionId")]
    public void setMissionId()
    {
        MissionBaseNode[] missionBaseNodes= FindObjectsOfType<MissionBaseNode>();
        for(int i=0;i< missionBaseNodes.Length; i++)
        {
            // The search is scene-wide, but each id is the node's index under its own parent, so
            // nodes under different parents can share an id.
            missionBaseNodes[i].id = missionBaseNodes[i].transform.GetSiblingIndex();
        }
    }
    [ContextMenu("SortByMissionId")]
    public void SortByMissionId()
    {
        List<MissionBaseNode> LmissionBaseNodes = new List<MissionBaseNode>();
        LmissionBaseNodes.AddRange(gameObject.GetComponentsInChildren<MissionBaseNode>());
        // Ascending by id; SetSiblingIndex then reorders each node only within its own parent.
        LmissionBaseNodes.Sort((MissionBaseNode a,MissionBaseNode b) => { return a.id - b.id; });
        for(int i=0;i<LmissionBaseNodes.Count;i++)
        {
            LmissionBaseNodes[i].transform.SetSiblingIndex(i);
        }
    }

}
