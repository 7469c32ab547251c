/// <summary>
/// 地图类型: the small corner map that opens big on a tap (closemap), the map of the driving view
/// (ingame) and the phone's map (mobileMap).
/// </summary>
public enum mapType
{
	closemap,
	ingame,
	mobileMap
}
