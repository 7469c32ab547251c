/*
 * Each interface declares a single property with both get and set, so a caller can read and write
 * that one field through the interface on any record type that implements it, without knowing the
 * concrete class.
 */
namespace GameDataEditor
{
	// One interface a property, implemented by every generated class that has the field, so code can take
	// any record with that field (Main.SellUnlockItems, GarageUnlockCheck.CoinUnlockAvailable).
	public interface IGDEPropertyDustMaxSpeed
	{
		float dustMaxSpeed { get; set; }
	}

	public interface IGDEPropertyDustMinSpeed
	{
		float dustMinSpeed { get; set; }
	}

	public interface IGDEPropertyEngineTorque
	{
		float EngineTorque { get; set; }
	}

	public interface IGDEPropertyFullStateSpeed
	{
		float fullStateSpeed { get; set; }
	}

	public interface IGDEPropertyHandl
	{
		float handl { get; set; }
	}

	public interface IGDEPropertyHandlAdd
	{
		float handlAdd { get; set; }
	}

	public interface IGDEPropertyHighSpeed
	{
		float highSpeed { get; set; }
	}

	public interface IGDEPropertyIsAvailable
	{
		bool isAvailable { get; set; }
	}

	public interface IGDEPropertyIsunlock
	{
		bool isunlock { get; set; }
	}

	public interface IGDEPropertyNowLanLevel
	{
		int nowLanLevel { get; set; }
	}

	/// <summary>
	/// A class fits this interface only with an int property spelled exactly nowLevel; C# names are
	/// case-sensitive, so a property named nowlevel would not match.
	/// </summary>
	public interface IGDEPropertyNowLevel
	{
		int nowLevel { get; set; }
	}

	/// <summary>
	/// The paint and wheel properties are typed GDEItemData, so they give the item record itself
	/// rather than a number or a name.
	/// </summary>
	public interface IGDEPropertyNowpaint
	{
		GDEItemData nowpaint { get; set; }
	}

	public interface IGDEPropertyNowwheel
	{
		GDEItemData nowwheel { get; set; }
	}

	public interface IGDEPropertyNumber
	{
		int number { get; set; }
	}

	public interface IGDEPropertySayYahooTargetSpeed
	{
		float sayYahooTargetSpeed { get; set; }
	}

	public interface IGDEPropertySpeed
	{
		float speed { get; set; }
	}

	public interface IGDEPropertySpeedAdd
	{
		float speedAdd { get; set; }
	}

	public interface IGDEPropertySteerAngle
	{
		float SteerAngle { get; set; }
	}

	public interface IGDEPropertyTemppaint
	{
		GDEItemData temppaint { get; set; }
	}

	public interface IGDEPropertyTempwheel
	{
		GDEItemData tempwheel { get; set; }
	}

	public interface IGDEPropertyToshow
	{
		string toshow { get; set; }
	}

	public interface IGDEPropertyUnLockItem
	{
		GDEUnLockItemData unLockItem { get; set; }
	}

	/// <summary>
	/// Unlocking and upgrading share the GDEUnLockItemData type, so code that handles one of these
	/// records can handle the other.
	/// </summary>
	public interface IGDEPropertyUpgradeItem
	{
		GDEUnLockItemData upgradeItem { get; set; }
	}
}
