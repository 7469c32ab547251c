/*
 * Maps each of eight compass directions to a list of waypoint transforms on a node; getPath
 * returns the first list whose direction matches, or logs an error and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum pathDirection
{
	none, left, right, up, down, upleft, upright, downleft, downright,
}

[Serializable]
public class pathInfo
{
	public pathDirection direction;
	public List<Transform> path;
}

[Serializable]
public class PathNode : MonoBehaviour
{
	public IkKinds ikkind;
	public List<pathInfo> paths;

    public List<Transform> getPath(pathDirection direction)
    {
		foreach(pathInfo info in paths)
        {
			if(direction == info.direction)
            {
				return info.path;
            }
        }
		Debug.LogError("not find this way,you must set this way!!!");
		return null;
    }
}
