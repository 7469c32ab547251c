/*
 * Special area whose named child transform becomes the navigation position of any
 * TrafficNavigationPoint assigned this area.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class TrafficNavigationSpecialArea : TrafficNavigationSpecialAreaRange
{
	public Transform navigationPoint;

	public void GetNavigationPoint()
	{
		for (int i = 0; i < this.transform.childCount; i++)
		{
			Transform childTransform = this.transform.GetChild(i);
			// Case-insensitive prefix match; the first matching child wins, and with no match
			// navigationPoint keeps its previous value.
			if (childTransform.name.ToUpper().StartsWith(("navigationPoint").ToUpper()))
			{
				this.navigationPoint = childTransform;
				break;
			}
		}
	}
}
