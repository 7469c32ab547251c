using UnityEngine;

/// <summary>
/// 这个脚本用于存储玩家对象
/// 这个只在自由模式下使用，因为所有车都通用（只是萨巴拉手里没武器）
/// </summary>
public class MyPlayer : MonoBehaviour
{
	public int damage;
	public int armor;
	public GameObject gun;

}
