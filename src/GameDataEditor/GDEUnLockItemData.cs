using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// The price and stock of something sold: coin is its price in coins, unlockType the ways it
	/// can be unlocked (flags: 1 coins, 2 a rewarded ad, 4 real money), goodCount its stock (0 sold
	/// out, -1 unlimited), firstPurchaseUnlock the key of another item sold with it (empty for none).
	/// </summary>
	[System.Serializable]
	public class GDEUnLockItemData : IGDEData
	{
		[UnityEngine.SerializeField]
		int _coin;

		[UnityEngine.SerializeField]
		int _unlockType;

		[UnityEngine.SerializeField]
		int _goodCount;

		[UnityEngine.SerializeField]
		string _firstPurchaseUnlock;

		public GDEUnLockItemData()
		{
			_key = string.Empty;
		}

		// Keys for each property

		private static string coinKey = "coin";

		private static string unlockTypeKey = "unlockType";

		private static string goodCountKey = "goodCount";

		private static string firstPurchaseUnlockKey = "firstPurchaseUnlock";

		/// <summary>
		/// coin
		/// </summary>
		public int coin
		{
			get
			{
				return _coin;
			}

			set
			{
				if (_coin != value)
				{
					_coin = value;
					GDEDataManager.SetInt(_key + "_" + coinKey, _coin);
				}
			}
		}

		/// <summary>
		/// unlockType
		/// </summary>
		public int unlockType
		{
			get
			{
				return _unlockType;
			}

			set
			{
				if (_unlockType != value)
				{
					_unlockType = value;
					GDEDataManager.SetInt(_key + "_" + unlockTypeKey, _unlockType);
				}
			}
		}

		/// <summary>
		/// goodCount
		/// </summary>
		public int goodCount
		{
			get
			{
				return _goodCount;
			}

			set
			{
				if (_goodCount != value)
				{
					_goodCount = value;
					GDEDataManager.SetInt(_key + "_" + goodCountKey, _goodCount);
				}
			}
		}

		/// <summary>
		/// firstPurchaseUnlock
		/// </summary>
		public string firstPurchaseUnlock
		{
			get
			{
				return _firstPurchaseUnlock;
			}

			set
			{
				if (_firstPurchaseUnlock != value)
				{
					_firstPurchaseUnlock = value;
					GDEDataManager.SetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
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
				dict.TryGetInt(coinKey, out _coin);
				dict.TryGetInt(unlockTypeKey, out _unlockType);
				dict.TryGetInt(goodCountKey, out _goodCount);
				dict.TryGetString(firstPurchaseUnlockKey, out _firstPurchaseUnlock);
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_coin = GDEDataManager.GetInt(_key + "_" + coinKey, _coin);
			_unlockType = GDEDataManager.GetInt(_key + "_" + unlockTypeKey, _unlockType);
			_goodCount = GDEDataManager.GetInt(_key + "_" + goodCountKey, _goodCount);
			_firstPurchaseUnlock = GDEDataManager.GetString(_key + "_" + firstPurchaseUnlockKey, _firstPurchaseUnlock);
		}

		/// <summary>
		/// Resets every field, then reloads the whole record.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, coinKey);
			GDEDataManager.ResetToDefault(_key, unlockTypeKey);
			GDEDataManager.ResetToDefault(_key, goodCountKey);
			GDEDataManager.ResetToDefault(_key, firstPurchaseUnlockKey);

			Dictionary<string,object> dict;
			GDEDataManager.Get(_key,out dict);
			LoadFromDict(_key, dict);
		}
	}
}
