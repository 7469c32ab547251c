/*
 * Registers itself with the map control center when enabled and unregisters when disabled,
 * skipping both while no center exists.
 */
using UnityEngine;

public class TargetMiniMapPoint : MiniMapPoint
{
	// Use this for initialization
	void Start()
	{

	}

	void OnEnable()
	{
		if (MapControlCenter.single != null)
		{
			MapControlCenter.single.addTargetPoint(this);
		}
	}

	void OnDisable()
	{
		if (MapControlCenter.single != null)
		{
			MapControlCenter.single.removeTargetPoint(this);
		}
	}
}
