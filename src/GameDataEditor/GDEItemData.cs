/*
 * Keeps one item entry of the data table as a record whose getters return cached fields and whose
 * setters write through to saved data. LoadFromDict fills the fields from the table entry, then
 * LoadFromSavedData lays any saved value over them, so a saved value wins over the table one. The
 * unLockItem field is a separate record that the entry names by key, and the reset methods restore
 * table values and reload the record.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// A paint, wheel or board of a car: whether it is unlocked, its price (unLockItem), the
	/// resource it shows (texture or wheel name) and the paint colour.
	/// </summary>
	[System.Serializable]
	public class GDEItemData : IGDEData,

			IGDEPropertyIsunlock,

			IGDEPropertyUnLockItem

	{
		[UnityEngine.SerializeField]
		bool _isunlock;

		[UnityEngine.SerializeField]
		GDEUnLockItemData _unLockItem;

		[UnityEngine.SerializeField]
		string _resouce;

		[UnityEngine.SerializeField]
		UnityEngine.Color _paintcolor;

		public GDEItemData()
		{
			// An empty key marks a record that was never loaded (see
			// GDEDataExtensions.IsNullOrEmpty).
			_key = string.Empty;
		}

		// Keys for each property

		private static string isunlockKey = "isunlock";

		private static string unLockItemKey = "unLockItem";

		private static string resouceKey = "resouce";

		private static string paintcolorKey = "paintcolor";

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
					// For the entry "wheel3" this saves under "wheel3_isunlock"; setting the value
					// it already holds saves nothing.
					GDEDataManager.SetBool(_key + "_" + isunlockKey, _isunlock);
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
				if (_unLockItem != value)
				{
					_unLockItem = value;
					GDEDataManager.SetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
				}
			}
		}

		/// <summary>
		/// resouce
		/// </summary>
		public string resouce
		{
			get
			{
				return _resouce;
			}

			set
			{
				if (_resouce != value)
				{
					_resouce = value;
					GDEDataManager.SetString(_key + "_" + resouceKey, _resouce);
				}
			}
		}

		/// <summary>
		/// paintcolor
		/// </summary>
		public UnityEngine.Color paintcolor
		{
			get
			{
				return _paintcolor;
			}

			set
			{
				if (_paintcolor != value)
				{
					_paintcolor = value;
					GDEDataManager.SetColor(_key + "_" + paintcolorKey, _paintcolor);
				}
			}
		}

		public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string,object> dict)
		{
			_key = dataKey;

			if( dict == null )
			{
				LoadFromSavedData( dataKey );
			}
			else
			{
				dict.TryGetBool(isunlockKey, out _isunlock);
				dict.TryGetString(resouceKey, out _resouce);
				dict.TryGetColor(paintcolorKey, out _paintcolor);
				string unLockItemDataKey;

				// The table holds only the linked entry's key, and the next line builds the
				// GDEUnLockItemData record from it.
				dict.TryGetString(unLockItemKey, out unLockItemDataKey);

				GDEDataManager.DataDictionary.TryGetCustom (unLockItemDataKey, out _unLockItem);

				// Runs after the table reads so that saved values replace them.
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			// Each read passes the current field as its default, so a field with nothing saved
			// keeps its table value.
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
			_unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData>(_key + "_" + unLockItemKey, _unLockItem);
			_resouce = GDEDataManager.GetString(_key + "_" + resouceKey, _resouce);
			_paintcolor = GDEDataManager.GetColor(_key + "_" + paintcolorKey, _paintcolor);
		}

		/// <summary>
		/// Follows the same steps as GDECarData.Reset_unLockItem.
		/// </summary>
		public void Reset_unLockItem()
		{
			// Drops the saved link, then reads the entry's table link again and rebuilds the
			// linked record from it.
			GDEDataManager.ResetToDefault(_key, unLockItemKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get (_key, out dict);
			string unLockItemDataKey;

			dict.TryGetString (unLockItemKey, out unLockItemDataKey);

			GDEDataManager.DataDictionary.TryGetCustom (unLockItemDataKey, out _unLockItem);
			unLockItem = GDEDataManager.GetCustom<GDEUnLockItemData> (_key + "_" + unLockItemKey, _unLockItem);
			// Also resets the linked record's own saved fields and reloads it.
			unLockItem.ResetAll ();
		}

		/// <summary>
		/// Resets every field and the records it refers to, then reloads the whole record.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, isunlockKey);
			GDEDataManager.ResetToDefault(_key, unLockItemKey);
			GDEDataManager.ResetToDefault(_key, resouceKey);
			GDEDataManager.ResetToDefault(_key, paintcolorKey);
			// The ResetToDefault calls above cover only this entry's own fields, so the linked
			// record is reset here.
			Reset_unLockItem();

			Dictionary<string,object> dict;
			GDEDataManager.Get(_key,out dict);
			// Reloading through LoadFromDict reads the table values and then the saved ones, so
			// the fields take the values left after the resets.
			LoadFromDict(_key, dict);
		}
	}
}
