/*
 * Runs a bus drop-off. At start it destroys three or four random passengers. Once ParkOK gets a
 * park area, it sends the remaining passengers along that area's path one at a time, two seconds
 * apart. Update then waits until every passenger object is inactive, destroys the bus's parent and
 * posts BusPeopleGoInOver.
 */
using System.Collections.Generic;
using UnityEngine;

public class BusParkMission : MonoBehaviour
{
    public List<DancePeople> list;
    public BusRoadInfo info;
    private int nowindex;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so this yields 3 or 4, and list must hold
        // at least that many entries.
        int removeCount = Random.Range(3, 5);
        
        for (int i = 0; i < removeCount; i++)
        {
            int removeIndex = Random.Range(0, list.Count);
            Destroy(list[removeIndex].gameObject);
            list.RemoveAt(removeIndex);
        }
    }

    private void ParkOK(GameObject parkArea)
    {

        detect = true;
        info = parkArea.GetComponent<BusRoadInfo>();
        list[nowindex].WalkToTarget(info.list);
        eeGames.Widget.UITween.ShowTween("OpenBusDoor", true);
        Invoke("NextPeople", 2);
        transform.localScale = Vector3.zero;
    }
    private void NextPeople()
    {
        nowindex++;
        if (nowindex < list.Count)
        {
                    list[nowindex].WalkToTarget(info.list);
                    Invoke("NextPeople", 2);
        }
    }
    bool detect;
    private void Update()
    {
        if (!detect)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].gameObject.activeSelf)
                return;
        }
                Destroy(transform.parent.gameObject);
                eeGames.Widget.UITween.HideTween("OpenBusDoor2", true);
                NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver");
        
    }
}
