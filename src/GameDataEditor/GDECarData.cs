/*
 * Holds one car entry's values and mirrors changes into persistent storage through GDEDataManager.
 * Each value sits in a serialized backing field behind a property whose setter writes to storage
 * only when the value changes, under a name built from the entry key, an underscore and the
 * property's key string. Loading has two layers: LoadFromDict reads the defaults from the entry's
 * dictionary, then LoadFromSavedData overlays whatever was saved, using those defaults as
 * fallbacks. The Reset methods clear saved values and reload defaults, cascading into nested item
 * objects and list elements. The three item lists are public fields and reach storage only when
 * their Set_ method is called.
 */
using System.Collections.Generic;

namespace GameDataEditor  
{  
	/// <summary>
	/// Marked serializable, and the private backing fields carry SerializeField, so Unity can keep
	/// these values in its own serialized data. Property setters remain the only path here that
	/// persists a change through GDEDataManager.
	/// </summary>
	[System.Serializable]  
	public class GDECarData : IGDEData,

			IGDEPropertyDustMaxSpeed,

			IGDEPropertyDustMinSpeed,

			IGDEPropertyEngineTorque,

			IGDEPropertyFullStateSpeed,

			IGDEPropertyHandl,

			IGDEPropertyHandlAdd,

			IGDEPropertyHighSpeed,

			IGDEPropertyIsAvailable,

			IGDEPropertyIsunlock,

			IGDEPropertyNowLanLevel,

			IGDEPropertyNowLevel,

			IGDEPropertyNowpaint,

			IGDEPropertyNowwheel,

			IGDEPropertyNumber,

			IGDEPropertySayYahooTargetSpeed,

			IGDEPropertySpeed,

			IGDEPropertySpeedAdd,

			IGDEPropertySteerAngle,

			IGDEPropertyTemppaint,

			IGDEPropertyTempwheel,

			IGDEPropertyToshow,

			IGDEPropertyUnLockItem,

			IGDEPropertyUpgradeItem

	{  
		/// <summary>
		/// The load and reset methods read and write the backing fields directly rather than
		/// through the properties. Those paths therefore never trigger a storage write for the
		/// primitive fields; only assigning a property does.
		/// </summary>
		[UnityEngine.SerializeField]
		bool _isAvailable;  

		[UnityEngine.SerializeField]
		bool _isunlock;  

		[UnityEngine.SerializeField]
		int _number;  

		[UnityEngine.SerializeField]
		int _nowLanLevel;  

		[UnityEngine.SerializeField]
		int _nowLevel;  

		/// <summary>
		/// The float fields get no range or sign checks in this class; any float assigned through a
		/// property is kept and persisted as given.
		/// </summary>
		[UnityEngine.SerializeField]
		float _speed;  

		[UnityEngine.SerializeField]
		float _speedAdd;  

		[UnityEngine.SerializeField]
		float _fullStateSpeed;  

		[UnityEngine.SerializeField]
		float _dustMinSpeed;  

		[UnityEngine.SerializeField]
		float _dustMaxSpeed;  

		[UnityEngine.SerializeField]
		float _handl;  

		[UnityEngine.SerializeField]
		float _handlAdd;  

		[UnityEngine.SerializeField]
		float _sayYahooTargetSpeed;  

		[UnityEngine.SerializeField]
		float _EngineTorque;  

		[UnityEngine.SerializeField]
		float _SteerAngle;  

		[UnityEngine.SerializeField]
		float _highSpeed;  

		/// <summary>
		/// Filled by TryGetString and GetString. The setter's string != compares by value, so
		/// assigning an equal string writes nothing.
		/// </summary>
		[UnityEngine.SerializeField]
		string _toshow;  

		/// <summary>
		/// The entry dictionary does not hold these object fields inline. It holds a string naming
		/// another entry, and LoadFromDict resolves that name through
		/// GDEDataManager.DataDictionary.
		/// </summary>
		[UnityEngine.SerializeField]
		GDEUnLockItemData _unLockItem;  

		[UnityEngine.SerializeField]
		GDEUnLockItemData _upgradeItem;  

		[UnityEngine.SerializeField]
		GDEItemData _nowpaint;  

		[UnityEngine.SerializeField]
		GDEItemData _temppaint;  

		[UnityEngine.SerializeField]
		GDEItemData _nowwheel;  

		[UnityEngine.SerializeField]
		GDEItemData _tempwheel;  

		/// <summary>
		/// Public list field with no property wrapper. Adding, removing or editing elements changes
		/// memory only; storage is updated only when Set_paint_list is called afterwards.
		/// </summary>
		public System.Collections.Generic.List<GDEItemData> paint_list;

		/// <summary>
		/// Same rule as paint_list: call Set_wheel_list after changing it, or the change is lost on
		/// the next load from saved data.
		/// </summary>
		public System.Collections.Generic.List<GDEItemData> wheel_list;

		/// <summary>
		/// Same rule again: call Set_borad_list to persist changes.
		/// </summary>
		public System.Collections.Generic.List<GDEItemData> borad_list;

		/// <summary>
		/// Parameterless constructor for serialization. The key stays empty until a load method
		/// assigns one, so a setter called before that builds its storage name with no entry
		/// prefix.
		/// </summary>
		public GDECarData()  
		{   
			_key = string.Empty; 
		}  


		// Constructor   
		public GDECarData( string key )   
		{    
			// Stores the key but loads nothing; LoadFromDict or LoadFromSavedData must still run
			// to fill the fields.
			_key = key;    
		}  


		// Keys for each property  

		private static string isAvailableKey = "isAvailable";  

		/// <summary>
		/// Each key string is used twice: as the field name looked up in the entry dictionary and
		/// as the suffix of the persisted name. Renaming one breaks default lookup and leaves
		/// values saved under the old name unread.
		/// </summary>
		private static string isunlockKey = "isunlock";  

		private static string numberKey = "number";  

		private static string nowLanLevelKey = "nowLanLevel";  

		private static string nowLevelKey = "nowLevel";  

		private static string speedKey = "speed";  

		private static string speedAddKey = "speedAdd";  

		private static string fullStateSpeedKey = "fullStateSpeed";  

		private static string dustMinSpeedKey = "dustMinSpeed";  

		private static string dustMaxSpeedKey = "dustMaxSpeed";  

		private static string handlKey = "handl";  

		private static string handlAddKey = "handlAdd";  

		private static string sayYahooTargetSpeedKey = "sayYahooTargetSpeed";  

		private static string EngineTorqueKey = "EngineTorque";  

		private static string SteerAngleKey = "SteerAngle";  

		private static string highSpeedKey = "highSpeed";  

		private static string toshowKey = "toshow";  

		private static string unLockItemKey = "unLockItem";  

		private static string upgradeItemKey = "upgradeItem";  

		private static string nowpaintKey = "nowpaint";  

		private static string temppaintKey = "temppaint";  

		private static string nowwheelKey = "nowwheel";  

		private static string tempwheelKey = "tempwheel";  

		/// <summary>
		/// The value under each list key is the whole list, written by SetCustomList and read back
		/// by GetCustomList or TryGetCustomList.
		/// </summary>
		private static string paint_listKey = "paint_list";  

		private static string wheel_listKey = "wheel_list";  

		private static string borad_listKey = "borad_list";

		/// <summary>  
		/// isAvailable  
		/// </summary>  
		public bool isAvailable  
		{  
			get   
			{   
				return _isAvailable;   
			}  

			// Writes to storage only on a real change, so assigning the same value again costs
			// nothing.
			set
			{  
				if (_isAvailable != value)  
				{  
					_isAvailable = value;  
					// For example, with entry key "car1", setting true while the field is false
					// stores true under "car1_isAvailable".
					GDEDataManager.SetBool(_key + "_" + isAvailableKey, _isAvailable);  
				}  
			}  
		}  

		/// <summary>  
		/// isunlock  
		/// </summary>  
		public bool isunlock  
		{  
			get   
			{   
				return _isunlock;   
			}  

			set
			{  
				if (_isunlock != value)  
				{  
					_isunlock = value;  
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);  
				}  
			}  
		}  

		/// <summary>  
		/// number  
		/// </summary>  
		public int number  
		{  
			get   
			{   
				return _number;   
			}  

			set
			{  
				// Ints compare exactly, so any different value, including zero or a negative, is
				// persisted.
				if (_number != value)  
				{  
					_number = value;  
					GDEDataManager.SetInt(_key + "_" + numberKey, _number);  
				}  
			}  
		}  

		/// <summary>  
		/// nowLanLevel  
		/// </summary>  
		public int nowLanLevel  
		{  
			get   
			{   
				return _nowLanLevel;   
			}  

			set
			{  
				if (_nowLanLevel != value)  
				{  
					_nowLanLevel = value;  
					GDEDataManager.SetInt(_key + "_" + nowLanLevelKey, _nowLanLevel);  
				}  
			}  
		}  

		/// <summary>  
		/// nowLevel  
		/// </summary>  
		public int nowLevel  
		{  
			get   
			{   
				return _nowLevel;   
			}  

			set
			{  
				if (_nowLevel != value)  
				{  
					_nowLevel = value;  
					GDEDataManager.SetInt(_key + "_" + nowLevelKey, _nowLevel);  
				}  
			}  
		}  

		/// <summary>  
		/// speed  
		/// </summary>  
		public float speed  
		{  
			get   
			{   
				return _speed;   
			}  

			set
			{  
				// Float comparison is exact. 1.0f and 1.0000001f count as different and cause a
				// write, and NaN never equals itself, so assigning NaN writes every time.
				if (_speed != value)  
				{  
					_speed = value;  
					GDEDataManager.SetFloat(_key + "_" + speedKey, _speed);  
				}  
			}  
		}  

		/// <summary>  
		/// speedAdd  
		/// </summary>  
		public float speedAdd  
		{  
			get   
			{   
				return _speedAdd;   
			}  

			set
			{  
				if (_speedAdd != value)  
				{  
					_speedAdd = value;  
					GDEDataManager.SetFloat(_key + "_" + speedAddKey, _speedAdd);  
				}  
			}  
		}  

		/// <summary>  
		/// fullStateSpeed  
		/// </summary>  
		public float fullStateSpeed  
		{  
			get   
			{   
				return _fullStateSpeed;   
			}  

			set
			{  
				if (_fullStateSpeed != value)  
				{  
					_fullStateSpeed = value;  
					GDEDataManager.SetFloat(_key + "_" + fullStateSpeedKey, _fullStateSpeed);  
				}  
			}  
		}  

		/// <summary>  
		/// dustMinSpeed  
		/// </summary>  
		public float dustMinSpeed  
		{  
			get   
			{   
				return _dustMinSpeed;   
			}  

			set
			{  
				if (_dustMinSpeed != value)  
				{  
					_dustMinSpeed = value;  
					GDEDataManager.SetFloat(_key + "_" + dustMinSpeedKey, _dustMinSpeed);  
				}  
			}  
		}  

		/// <summary>  
		/// dustMaxSpeed  
		/// </summary>  
		public float dustMaxSpeed  
		{  
			get   
			{   
				return _dustMaxSpeed;   
			}  

			set
			{  
				if (_dustMaxSpeed != value)  
				{  
					_dustMaxSpeed = value;  
					GDEDataManager.SetFloat(_key + "_" + dustMaxSpeedKey, _dustMaxSpeed);  
				}  
			}  
		}  

		/// <summary>  
		/// handl  
		/// </summary>  
		public float handl  
		{  
			get   
			{   
				return _handl;   
			}  

			set
			{  
				if (_handl != value)  
				{  
					_handl = value;  
					GDEDataManager.SetFloat(_key + "_" + handlKey, _handl);  
				}  
			}  
		}  

		/// <summary>  
		/// handlAdd  
		/// </summary>  
		public float handlAdd  
		{  
			get   
			{   
				return _handlAdd;   
			}  

			set
			{  
				if (_handlAdd != value)  
				{  
					_handlAdd = value;  
					GDEDataManager.SetFloat(_key + "_" + handlAddKey, _handlAdd);  
				}  
			}  
		}  

		/// <summary>  
		/// sayYahooTargetSpeed  
		/// </summary>  
		public float sayYahooTargetSpeed  
		{  
			get   
			{   
				return _sayYahooTargetSpeed;   
			}  

			set
			{  
				if (_sayYahooTargetSpeed != value)  
				{  
					_sayYahooTargetSpeed = value;  
					GDEDataManager.SetFloat(_key + "_" + sayYahooTargetSpeedKey, _sayYahooTargetSpeed);  
				}  
			}  
		}  

		/// <summary>  
		/// EngineTorque  
		/// </summary>  
		public float EngineTorque  
		{  
			get   
			{   
				return _EngineTorque;   
			}  

			set
			{  
				if (_EngineTorque != value)  
				{  
					_EngineTorque = value;  
					GDEDataManager.SetFloat(_key + "_" + EngineTorqueKey, _EngineTorque);  
				}  
			}  
		}  

		/// <summary>  
		/// SteerAngle  
		/// </summary>  
		public float SteerAngle  
		{  
			get   
			{   
				return _SteerAngle;   
			}  

			set
			{  
				if (_SteerAngle != value)  
				{  
					_SteerAngle = value;  
					GDEDataManager.SetFloat(_key + "_" + SteerAngleKey, _SteerAngle);  
				}  
			}  
		}  

		/// <summary>  
		/// highSpeed  
		/// </summary>  
		public float highSpeed  
		{  
			get   
			{   
				return _highSpeed;   
			}  

			set
			{  
				if (_highSpeed != value)  
				{  
					_highSpeed = value;  
					GDEDataManager.SetFloat(_key + "_" + highSpeedKey, _highSpeed);  
				}  
			}  
		}  

		/// <summary>  
		/// toshow  
		/// </summary>  
		public string toshow  
		{  
			get   
			{   
				return _toshow;   
			}  

			set
			{  
				// A change between null and a non-null string counts as a difference and is
				// persisted through SetString.
				if (_toshow != value)  
				{  
					_toshow = value;  
					GDEDataManager.SetString(_key + "_" + toshowKey, _toshow);  
				}  
			}  
		}  

		/// <summary>  
		/// unLockItem  
		/// </summary>  
		public GDEUnLockItemData unLockItem  
		{  
			get   
			{   
				return _unLockItem;   
			}  

			set
			{  
				// For the object-typed properties, the change test uses the type's != operator.
				// When that reports a difference, SetCustom stores the value under the entry key
				// plus "_unLockItem".
				if (_unLockItem != value)  
				{  
					_unLockItem = value;  
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);  
				}  
			}  
		}  

		/// <summary>  
		/// upgradeItem  
		/// </summary>  
		public GDEUnLockItemData upgradeItem  
		{  
			get   
			{   
				return _upgradeItem;   
			}  

			set
			{  
				if (_upgradeItem != value)  
				{  
					_upgradeItem = value;  
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + upgradeItemKey, _upgradeItem);  
				}  
			}  
		}  

		/// <summary>  
		/// nowpaint  
		/// </summary>  
		public GDEItemData nowpaint  
		{  
			get   
			{   
				return _nowpaint;   
			}  

			// nowpaint and temppaint are separate fields persisted under separate names, and so
			// are nowwheel and tempwheel. Assigning one never updates its partner.
			set
			{  
				if (_nowpaint != value)  
				{  
					_nowpaint = value;  
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);  
				}  
			}  
		}  

		/// <summary>  
		/// temppaint  
		/// </summary>  
		public GDEItemData temppaint  
		{  
			get   
			{   
				return _temppaint;   
			}  

			set
			{  
				if (_temppaint != value)  
				{  
					_temppaint = value;  
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + temppaintKey, _temppaint);  
				}  
			}  
		}  

		/// <summary>  
		/// nowwheel  
		/// </summary>  
		public GDEItemData nowwheel  
		{  
			get   
			{   
				return _nowwheel;   
			}  

			set
			{  
				if (_nowwheel != value)  
				{  
					_nowwheel = value;  
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);  
				}  
			}  
		}  

		/// <summary>  
		/// tempwheel  
		/// </summary>  
		public GDEItemData tempwheel  
		{  
			get   
			{   
				return _tempwheel;   
			}  

			set
			{  
				if (_tempwheel != value)  
				{  
					_tempwheel = value;  
					GDEDataManager.SetCustom<GDEItemData>(_key + "_" + tempwheelKey, _tempwheel);  
				}  
			}  
		}  

		/// <summary>
		/// Persists the whole current paint_list under the entry key plus "_paint_list". Edits to
		/// the list itself are not tracked, so this must be called after each change that should
		/// survive reloads.
		/// </summary>
		public void Set_paint_list()  
		{  
			GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);  
		}

		/// <summary>
		/// Persists the current wheel_list under the entry key plus "_wheel_list".
		/// </summary>
		public void Set_wheel_list()  
		{  
			GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);  
		}

		/// <summary>
		/// Persists the current borad_list under the entry key plus "_borad_list".
		/// </summary>
		public void Set_borad_list()  
		{  
			GDEDataManager.SetCustomList<GDEItemData>(_key + "_" + borad_listKey, borad_list);  
		}

		/// <summary>
		/// Sets the key first so every storage name built later uses it. A null dictionary skips
		/// the defaults and loads only saved values, so fields with nothing saved keep whatever
		/// they held before.
		/// </summary>
		public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string,object> dict)  
		{  
			_key = dataKey;  

			if( dict == null )  
			{     
				LoadFromSavedData( dataKey );   
			}  
			else  
			{   
				// The fields are passed as out arguments, so the language requires each call to
				// assign its field even when the key is missing. What a missing or mistyped entry
				// yields is decided by these helpers.
				dict.TryGetBool(isAvailableKey, out _isAvailable);   
				dict.TryGetBool(isunlockKey, out _isunlock);   
				dict.TryGetInt(numberKey, out _number);   
				dict.TryGetInt(nowLanLevelKey, out _nowLanLevel);   
				dict.TryGetInt(nowLevelKey, out _nowLevel);   
				dict.TryGetFloat(speedKey, out _speed);   
				dict.TryGetFloat(speedAddKey, out _speedAdd);   
				dict.TryGetFloat(fullStateSpeedKey, out _fullStateSpeed);   
				dict.TryGetFloat(dustMinSpeedKey, out _dustMinSpeed);   
				dict.TryGetFloat(dustMaxSpeedKey, out _dustMaxSpeed);   
				dict.TryGetFloat(handlKey, out _handl);   
				dict.TryGetFloat(handlAddKey, out _handlAdd);   
				dict.TryGetFloat(sayYahooTargetSpeedKey, out _sayYahooTargetSpeed);   
				dict.TryGetFloat(EngineTorqueKey, out _EngineTorque);   
				dict.TryGetFloat(SteerAngleKey, out _SteerAngle);   
				dict.TryGetFloat(highSpeedKey, out _highSpeed);   
				dict.TryGetString(toshowKey, out _toshow);   
				// Object-valued entries hold a string naming another entry, which is then resolved
				// to that entry's object. For example, if the dictionary maps "unLockItem" to
				// "item7", _unLockItem becomes the object found under "item7" in DataDictionary.
				string unLockItemDataKey;

				dict.TryGetString(unLockItemKey, out unLockItemDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (unLockItemDataKey, out _unLockItem);

				string upgradeItemDataKey;

				dict.TryGetString(upgradeItemKey, out upgradeItemDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (upgradeItemDataKey, out _upgradeItem);

				string nowpaintDataKey;

				dict.TryGetString(nowpaintKey, out nowpaintDataKey);

				// The paint and wheel slots resolve names the same way, so two slots naming the
				// same entry get whatever TryGetCustom returns for that one name.
				GDEDataManager.DataDictionary.TryGetCustom (nowpaintDataKey, out _nowpaint);

				string temppaintDataKey;

				dict.TryGetString(temppaintKey, out temppaintDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (temppaintDataKey, out _temppaint);

				string nowwheelDataKey;

				dict.TryGetString(nowwheelKey, out nowwheelDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (nowwheelDataKey, out _nowwheel);

				string tempwheelDataKey;

				dict.TryGetString(tempwheelKey, out tempwheelDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (tempwheelDataKey, out _tempwheel);

				// Lists come straight from the entry dictionary through TryGetCustomList, with no
				// name lookup step.
				dict.TryGetCustomList(paint_listKey, out paint_list );
				dict.TryGetCustomList(wheel_listKey, out wheel_list );
				dict.TryGetCustomList(borad_listKey, out borad_list );

				// Runs last so saved values override the defaults just read. Reversing the order
				// would let the defaults overwrite saved progress.
				LoadFromSavedData( dataKey );   
			}  
		}  

		/// <summary>
		/// Overlays saved values on the current fields. Each getter receives the field's current
		/// value as its fallback, so only names with a saved value change anything. For example, if
		/// LoadFromDict set speed to 10 and "car1_speed" holds 12, speed becomes 12; with nothing
		/// saved, it stays 10.
		/// </summary>
		public override void LoadFromSavedData( string dataKey )  
		{  
			_key = dataKey;  

			_isAvailable = GDEDataManager.GetBool(_key + "_" + isAvailableKey, _isAvailable);    
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);    
			_number = GDEDataManager.GetInt(_key + "_" + numberKey, _number);    
			_nowLanLevel = GDEDataManager.GetInt(_key + "_" + nowLanLevelKey, _nowLanLevel);    
			_nowLevel = GDEDataManager.GetInt(_key + "_" + nowLevelKey, _nowLevel);    
			_speed = GDEDataManager.GetFloat(_key + "_" + speedKey, _speed);    
			_speedAdd = GDEDataManager.GetFloat(_key + "_" + speedAddKey, _speedAdd);    
			_fullStateSpeed = GDEDataManager.GetFloat(_key + "_" + fullStateSpeedKey, _fullStateSpeed);    
			_dustMinSpeed = GDEDataManager.GetFloat(_key + "_" + dustMinSpeedKey, _dustMinSpeed);    
			_dustMaxSpeed = GDEDataManager.GetFloat(_key + "_" + dustMaxSpeedKey, _dustMaxSpeed);    
			_handl = GDEDataManager.GetFloat(_key + "_" + handlKey, _handl);    
			_handlAdd = GDEDataManager.GetFloat(_key + "_" + handlAddKey, _handlAdd);    
			_sayYahooTargetSpeed = GDEDataManager.GetFloat(_key + "_" + sayYahooTargetSpeedKey, _sayYahooTargetSpeed);    
			_EngineTorque = GDEDataManager.GetFloat(_key + "_" + EngineTorqueKey, _EngineTorque);    
			_SteerAngle = GDEDataManager.GetFloat(_key + "_" + SteerAngleKey, _SteerAngle);    
			_highSpeed = GDEDataManager.GetFloat(_key + "_" + highSpeedKey, _highSpeed);    
			_toshow = GDEDataManager.GetString(_key + "_" + toshowKey, _toshow);
			// Saved object values are read by their full storage name through GetCustom, unlike
			// LoadFromDict, which resolves a referenced name through DataDictionary.
			_unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);    
			_upgradeItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + upgradeItemKey, _upgradeItem);    
			_nowpaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowpaintKey, _nowpaint);    
			_temppaint = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + temppaintKey, _temppaint);    
			_nowwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + nowwheelKey, _nowwheel);    
			_tempwheel = GDEDataManager.GetCustom<GDEItemData>(_key + "_" + tempwheelKey, _tempwheel);    
			// A saved list replaces the field as a whole; elements are not merged with the default
			// list.
			paint_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + paint_listKey, paint_list);    
			wheel_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + wheel_listKey, wheel_list);    
			borad_list = GDEDataManager.GetCustomList<GDEItemData>(_key + "_" + borad_listKey, borad_list);
		}  

		/// <summary>
		/// Clears the saved value, then re-reads the default from the entry dictionary that
		/// GDEDataManager.Get fetches. The field is assigned directly, not through the setter, so
		/// nothing is written back to storage.
		/// </summary>
		public void Reset_isAvailable()  
		{  
			GDEDataManager.ResetToDefault(_key,isAvailableKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetBool(isAvailableKey, out _isAvailable);  
		}

		public void Reset_isunlock()  
		{  
			GDEDataManager.ResetToDefault(_key,isunlockKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetBool(isunlockKey, out _isunlock);  
		}

		public void Reset_number()  
		{  
			GDEDataManager.ResetToDefault(_key,numberKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			// Same pattern as Reset_isAvailable: the default number comes from the entry
			// dictionary, not from a saved value.
			dict.TryGetInt(numberKey, out _number);  
		}

		public void Reset_nowLanLevel()  
		{  
			GDEDataManager.ResetToDefault(_key,nowLanLevelKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetInt(nowLanLevelKey, out _nowLanLevel);  
		}

		public void Reset_nowLevel()  
		{  
			GDEDataManager.ResetToDefault(_key,nowLevelKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetInt(nowLevelKey, out _nowLevel);  
		}

		public void Reset_speed()  
		{  
			GDEDataManager.ResetToDefault(_key,speedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			// Restores speed from the entry dictionary. Other float fields, such as speedAdd, keep
			// their current values until their own reset runs.
			dict.TryGetFloat(speedKey, out _speed);  
		}

		public void Reset_speedAdd()  
		{  
			GDEDataManager.ResetToDefault(_key,speedAddKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(speedAddKey, out _speedAdd);  
		}

		public void Reset_fullStateSpeed()  
		{  
			GDEDataManager.ResetToDefault(_key,fullStateSpeedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(fullStateSpeedKey, out _fullStateSpeed);  
		}

		public void Reset_dustMinSpeed()  
		{  
			GDEDataManager.ResetToDefault(_key,dustMinSpeedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(dustMinSpeedKey, out _dustMinSpeed);  
		}

		public void Reset_dustMaxSpeed()  
		{  
			GDEDataManager.ResetToDefault(_key,dustMaxSpeedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(dustMaxSpeedKey, out _dustMaxSpeed);  
		}

		public void Reset_handl()  
		{  
			GDEDataManager.ResetToDefault(_key,handlKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(handlKey, out _handl);  
		}

		public void Reset_handlAdd()  
		{  
			GDEDataManager.ResetToDefault(_key,handlAddKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(handlAddKey, out _handlAdd);  
		}

		public void Reset_sayYahooTargetSpeed()  
		{  
			GDEDataManager.ResetToDefault(_key,sayYahooTargetSpeedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(sayYahooTargetSpeedKey, out _sayYahooTargetSpeed);  
		}

		public void Reset_EngineTorque()  
		{  
			GDEDataManager.ResetToDefault(_key,EngineTorqueKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(EngineTorqueKey, out _EngineTorque);  
		}

		public void Reset_SteerAngle()  
		{  
			GDEDataManager.ResetToDefault(_key,SteerAngleKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(SteerAngleKey, out _SteerAngle);  
		}

		public void Reset_highSpeed()  
		{  
			GDEDataManager.ResetToDefault(_key,highSpeedKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetFloat(highSpeedKey, out _highSpeed);  
		}

		public void Reset_toshow()  
		{  
			GDEDataManager.ResetToDefault(_key,toshowKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			// The string default comes from the entry dictionary through TryGetString.
			dict.TryGetString(toshowKey, out _toshow);  
		}

		/// <summary>
		/// Clears the saved reference, then re-resolves the default object through DataDictionary
		/// and lets GetCustom prefer any value still saved under the full name. The result is
		/// assigned through the property, so SetCustom writes it back if != reports a change.
		/// </summary>
		public void Reset_unLockItem()  
		{  
			GDEDataManager.ResetToDefault(_key, unLockItemKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string unLockItemDataKey;  

			dict.TryGetString (unLockItemKey, out unLockItemDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (unLockItemDataKey, out _unLockItem);  
			unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData> (_key + "_" + unLockItemKey, _unLockItem);  
			// Resets the referenced object's own data as well, so the nested item's fields return
			// to their defaults, not just the reference.
			unLockItem.ResetAll ();  
		}

		public void Reset_upgradeItem()  
		{  
			GDEDataManager.ResetToDefault(_key, upgradeItemKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string upgradeItemDataKey;  

			dict.TryGetString (upgradeItemKey, out upgradeItemDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (upgradeItemDataKey, out _upgradeItem);  
			upgradeItem = GDEDataManager.GetCustom<GDEUnLockItemData> (_key + "_" + upgradeItemKey, _upgradeItem);  
			// Same cascade as Reset_unLockItem, applied to the upgrade item.
			upgradeItem.ResetAll ();  
		}

		public void Reset_nowpaint()  
		{  
			GDEDataManager.ResetToDefault(_key, nowpaintKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string nowpaintDataKey;  

			dict.TryGetString (nowpaintKey, out nowpaintDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (nowpaintDataKey, out _nowpaint);  
			nowpaint = GDEDataManager.GetCustom<GDEItemData> (_key + "_" + nowpaintKey, _nowpaint);  
			// The nested ResetAll affects the object itself; any other field or entry that
			// resolves to the same object sees the reset too.
			nowpaint.ResetAll ();  
		}

		public void Reset_temppaint()  
		{  
			GDEDataManager.ResetToDefault(_key, temppaintKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string temppaintDataKey;  

			dict.TryGetString (temppaintKey, out temppaintDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (temppaintDataKey, out _temppaint);  
			temppaint = GDEDataManager.GetCustom<GDEItemData> (_key + "_" + temppaintKey, _temppaint);  
			temppaint.ResetAll ();  
		}

		public void Reset_nowwheel()  
		{  
			GDEDataManager.ResetToDefault(_key, nowwheelKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string nowwheelDataKey;  

			dict.TryGetString (nowwheelKey, out nowwheelDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (nowwheelDataKey, out _nowwheel);  
			nowwheel = GDEDataManager.GetCustom<GDEItemData> (_key + "_" + nowwheelKey, _nowwheel);  
			// Same cascade for the current wheel object.
			nowwheel.ResetAll ();  
		}

		public void Reset_tempwheel()  
		{  
			GDEDataManager.ResetToDefault(_key, tempwheelKey );  
			Dictionary<string, object> dict;  
			GDEDataManager.Get (_key, out dict);  
			string tempwheelDataKey;  

			dict.TryGetString (tempwheelKey, out tempwheelDataKey);  

			GDEDataManager.DataDictionary.TryGetCustom (tempwheelDataKey, out _tempwheel);  
			tempwheel = GDEDataManager.GetCustom<GDEItemData> (_key + "_" + tempwheelKey, _tempwheel);  
			tempwheel.ResetAll ();  
		}

		public void Reset_paint_list()  
		{  
			GDEDataManager.ResetToDefault(_key,paint_listKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			// Starts from the default list in the entry dictionary. A list still saved under the
			// full name then replaces it before the per-element resets.
			dict.TryGetCustomList(paint_listKey, out paint_list );  
			// The field is assigned directly, so no SetCustomList write happens here; only the
			// elements' own resets touch storage.
			paint_list = GDEDataManager.GetCustomList<GDEItemData> (_key + "_" + paint_listKey, paint_list);  
			// Reset all sub items in list  
			paint_list.ForEach(x => x.ResetAll());  
		}

		public void Reset_wheel_list()  
		{  
			GDEDataManager.ResetToDefault(_key,wheel_listKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetCustomList(wheel_listKey, out wheel_list );  
			// Same sequence as Reset_paint_list, applied to wheel_list.
			wheel_list = GDEDataManager.GetCustomList<GDEItemData> (_key + "_" + wheel_listKey, wheel_list);  
			// Reset all sub items in list  
			wheel_list.ForEach(x => x.ResetAll());  
		}

		public void Reset_borad_list()  
		{  
			GDEDataManager.ResetToDefault(_key,borad_listKey);  
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			dict.TryGetCustomList(borad_listKey, out borad_list );  
			// Same sequence again, applied to borad_list.
			borad_list = GDEDataManager.GetCustomList<GDEItemData> (_key + "_" + borad_listKey, borad_list);  
			// Reset all sub items in list  
			borad_list.ForEach(x => x.ResetAll());  
		}

		/// <summary>
		/// Clears every saved name for this entry, then runs the object and list resets so nested
		/// items clear their own data, and finally reloads all fields through LoadFromDict. The
		/// primitive Reset_ methods are not called; the final reload refreshes those fields.
		/// </summary>
		public void ResetAll()  
		{  
			GDEDataManager.ResetToDefault(_key, isAvailableKey);    
			GDEDataManager.ResetToDefault(_key, isunlockKey);    
			GDEDataManager.ResetToDefault(_key, unLockItemKey);    
			GDEDataManager.ResetToDefault(_key, toshowKey);    
			GDEDataManager.ResetToDefault(_key, numberKey);    
			GDEDataManager.ResetToDefault(_key, speedKey);    
			GDEDataManager.ResetToDefault(_key, speedAddKey);    
			GDEDataManager.ResetToDefault(_key, fullStateSpeedKey);    
			GDEDataManager.ResetToDefault(_key, dustMinSpeedKey);    
			GDEDataManager.ResetToDefault(_key, dustMaxSpeedKey);    
			GDEDataManager.ResetToDefault(_key, handlKey);    
			GDEDataManager.ResetToDefault(_key, handlAddKey);    
			GDEDataManager.ResetToDefault(_key, nowLanLevelKey);    
			GDEDataManager.ResetToDefault(_key, nowLevelKey);    
			GDEDataManager.ResetToDefault(_key, sayYahooTargetSpeedKey);    
			GDEDataManager.ResetToDefault(_key, upgradeItemKey);    
			GDEDataManager.ResetToDefault(_key, EngineTorqueKey);    
			GDEDataManager.ResetToDefault(_key, SteerAngleKey);    
			GDEDataManager.ResetToDefault(_key, highSpeedKey);    
			GDEDataManager.ResetToDefault(_key, nowpaintKey);    
			GDEDataManager.ResetToDefault(_key, temppaintKey);    
			GDEDataManager.ResetToDefault(_key, paint_listKey);    
			GDEDataManager.ResetToDefault(_key, nowwheelKey);    
			GDEDataManager.ResetToDefault(_key, tempwheelKey);    
			GDEDataManager.ResetToDefault(_key, wheel_listKey);    
			GDEDataManager.ResetToDefault(_key, borad_listKey);     
			// These run after every saved name above is cleared, so each nested reset starts from
			// the defaults rather than from saved values.
			Reset_unLockItem();      
			Reset_upgradeItem();      
			Reset_nowpaint();      
			Reset_temppaint();      
			Reset_nowwheel();      
			Reset_tempwheel();      
			Reset_paint_list();      
			Reset_wheel_list();      
			Reset_borad_list(); 

			// Reloads from the entry's default dictionary. The LoadFromSavedData step inside
			// LoadFromDict then finds nothing saved for the primitive fields, so they end at their
			// defaults.
			Dictionary<string,object> dict;  
			GDEDataManager.Get(_key,out dict);  
			LoadFromDict(_key, dict);  
		}   
	}  
}
