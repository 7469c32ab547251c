/*
 * Works like the other table records: LoadFromDict reads the entry's eight table values and then
 * lays saved values over them through LoadFromSavedData. Getters return the cached field, and each
 * setter saves a changed value under "entry key_field name". No field links another record, so a
 * change made through a setter outlasts a reload of the table.
 */
namespace GameDataEditor
{
	/// <summary>
	/// One level's record, entry "level" + number: its time in seconds, the remaining times g1st,
	/// g2st, g3st above which one, two or three stars are won, the best stars so far, the coins a new
	/// star pays (money), the coins each second left pays (extarMoney), and whether it is unlocked.
	/// </summary>
	[System.Serializable]
	public class GDELevelDataData : IGDEData,

			IGDEPropertyIsunlock

	{
		[UnityEngine.SerializeField]
		float _Time;

		[UnityEngine.SerializeField]
		float _g1st;

		[UnityEngine.SerializeField]
		float _g2st;

		[UnityEngine.SerializeField]
		float _g3st;

		[UnityEngine.SerializeField]
		int _nowStars;

		[UnityEngine.SerializeField]
		int _money;

		[UnityEngine.SerializeField]
		int _extarMoney;

		[UnityEngine.SerializeField]
		bool _isunlock;

		public GDELevelDataData()
		{
			// The key stays empty until LoadFromDict or LoadFromSavedData sets it, and every saved
			// key is built from it.
			_key = string.Empty;
		}

		// Keys for each property

		private static string TimeKey = "Time";

		private static string g1stKey = "g1st";

		private static string g2stKey = "g2st";

		private static string g3stKey = "g3st";

		private static string nowStarsKey = "nowStars";

		private static string moneyKey = "money";

		private static string extarMoneyKey = "extarMoney";

		private static string isunlockKey = "isunlock";

		/// <summary>
		/// Time
		/// </summary>
		public float Time
		{
			// Inside this class the name Time means this property, not UnityEngine.Time, which
			// code here must name in full.
			get
			{
				return _Time;
			}

			set
			{
				if (_Time != value)
				{
					_Time = value;
					// For the entry "level3" this saves under "level3_Time"; a float equal to the
					// one held saves nothing.
					GDEDataManager.SetFloat(_key + "_" + TimeKey, _Time);
				}
			}
		}

		/// <summary>
		/// g1st
		/// </summary>
		public float g1st
		{
			get
			{
				return _g1st;
			}

			set
			{
				if (_g1st != value)
				{
					_g1st = value;
					GDEDataManager.SetFloat(_key + "_" + g1stKey, _g1st);
				}
			}
		}

		/// <summary>
		/// g2st
		/// </summary>
		public float g2st
		{
			get
			{
				return _g2st;
			}

			set
			{
				if (_g2st != value)
				{
					_g2st = value;
					GDEDataManager.SetFloat(_key + "_" + g2stKey, _g2st);
				}
			}
		}

		/// <summary>
		/// g3st
		/// </summary>
		public float g3st
		{
			get
			{
				return _g3st;
			}

			set
			{
				if (_g3st != value)
				{
					_g3st = value;
					GDEDataManager.SetFloat(_key + "_" + g3stKey, _g3st);
				}
			}
		}

		/// <summary>
		/// nowStars
		/// </summary>
		public int nowStars
		{
			get
			{
				return _nowStars;
			}

			set
			{
				if (_nowStars != value)
				{
					_nowStars = value;
					// Only a changed count is saved, so setting 2 stars when 2 are held writes
					// nothing.
					GDEDataManager.SetInt(_key + "_" + nowStarsKey, _nowStars);
				}
			}
		}

		/// <summary>
		/// money
		/// </summary>
		public int money
		{
			get
			{
				return _money;
			}

			set
			{
				if (_money != value)
				{
					_money = value;
					GDEDataManager.SetInt(_key + "_" + moneyKey, _money);
				}
			}
		}

		/// <summary>
		/// extarMoney
		/// </summary>
		public int extarMoney
		{
			get
			{
				return _extarMoney;
			}

			set
			{
				if (_extarMoney != value)
				{
					_extarMoney = value;
					GDEDataManager.SetInt(_key + "_" + extarMoneyKey, _extarMoney);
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

		public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string,object> dict)
		{
			_key = dataKey;

			// With no table dictionary the fields are left as they are and only saved values are
			// laid over them.
			if( dict == null )
			{
				LoadFromSavedData( dataKey );
			}
			else
			{
				dict.TryGetFloat(TimeKey, out _Time);
				dict.TryGetFloat(g1stKey, out _g1st);
				dict.TryGetFloat(g2stKey, out _g2st);
				dict.TryGetFloat(g3stKey, out _g3st);
				dict.TryGetInt(nowStarsKey, out _nowStars);
				dict.TryGetInt(moneyKey, out _money);
				dict.TryGetInt(extarMoneyKey, out _extarMoney);
				dict.TryGetBool(isunlockKey, out _isunlock);
				// Runs after the table reads so that a saved value, such as a star count, replaces
				// the table's.
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			// Each read takes the field's current value as its default: with a table Time of 60
			// and nothing saved under "level3_Time", _Time stays 60.
			_Time = GDEDataManager.GetFloat(_key + "_" + TimeKey, _Time);
			_g1st = GDEDataManager.GetFloat(_key + "_" + g1stKey, _g1st);
			_g2st = GDEDataManager.GetFloat(_key + "_" + g2stKey, _g2st);
			_g3st = GDEDataManager.GetFloat(_key + "_" + g3stKey, _g3st);
			_nowStars = GDEDataManager.GetInt(_key + "_" + nowStarsKey, _nowStars);
			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_extarMoney = GDEDataManager.GetInt(_key + "_" + extarMoneyKey, _extarMoney);
			_isunlock = GDEDataManager.GetBool(_key + "_" + isunlockKey, _isunlock);
		}
	}
}
