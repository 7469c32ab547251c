using System;

/// <summary>
/// 导航显示方式: where a route is drawn, in the world, on a map, both or nowhere.
/// </summary>
[Flags]
public enum NavigationOption
{
	None = 0,
	World = 1,
	Map = 2,
	Both = World | Map
}
