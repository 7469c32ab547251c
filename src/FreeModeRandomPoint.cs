/*
 * Keeps a pool of free-mode task points. All of them start hidden, then totalPoints are drawn at
 * random from points into usingPoins and activated. removePoint returns a collected point to
 * points, hides it and re-arms its doOnce flag, and later calls draw changePointsNumber fresh
 * points.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 这是个自由模式随机点刷新器
/// </summary>
public class FreeModeRandomPoint : MonoBehaviour
{
	public List<GameObject> points;
	public List<GameObject> usingPoins;
	public int num = 0;

	[Header("一次出现的任务点")]
	public int totalPoints = 10;
	[Header("每过n个任务点后生成n个任务点")]
	public int changePointsNumber = 3;
	void Start ()
	{
		hideAllPoints();
		startRandomPoint();
	}

	public void hideAllPoints()
	{
		for(int i = 0;i<points.Count;i++)
		{
			points[i].gameObject.SetActive(false);
		}
	}

	public void startRandomPoint()
	{
		for(int i = 0;i<totalPoints;i++)
		{
			int index = Random.Range(0,points.Count);
			usingPoins.Add(points[index]);
			points.RemoveAt(index);
			usingPoins[usingPoins.Count - 1].SetActive(true);
		}
	}


	public void reverseRandomPoint()
	{
		for(int i = 0;i<changePointsNumber;i++)
		{
			int index = Random.Range(0,points.Count);
			usingPoins.Add(points[index]);
			points.RemoveAt(index);
			usingPoins[usingPoins.Count - 1].SetActive(true);
		}	
	}
	//杀死obj对象并生成obj对象
	public void removePoint(GameObject obj)
	{
		// The check runs before num is incremented. With changePointsNumber 3, the first refill
		// happens on the fourth collection; num is then reset to 0 and incremented to 1, so later
		// refills come every third call.
		if(num >= changePointsNumber)
		{
			reverseRandomPoint();
			num = 0;
		}
		points.Add(obj);
		usingPoins.Remove(obj);
		obj.SetActive(false);
		obj.transform.GetComponent<GuideNodeReward>().doOnce = true;
		num ++;
	}
}
