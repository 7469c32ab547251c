namespace GameDataEditor
{
	/// <summary>
	/// The player's profile, entry "UserData": coins, the level reached, the chosen car's key and
	/// the scene. Loaded from the table entry, then from the save; each setter saves its field at once.
	/// </summary>
	[System.Serializable]
	public class GDEUserDataData : IGDEData
	{
		[UnityEngine.SerializeField]
		int _money;

		[UnityEngine.SerializeField]
		int _nowlevel;

		[UnityEngine.SerializeField]
		string _nowcar;

		[UnityEngine.SerializeField]
		string _nowScene;

		public GDEUserDataData()
		{
			_key = string.Empty;
		}

		// Keys for each property

		private static string moneyKey = "money";

		private static string nowlevelKey = "nowlevel";

		private static string nowcarKey = "nowcar";

		private static string nowSceneKey = "nowScene";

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
		/// nowlevel
		/// </summary>
		public int nowlevel
		{
			get
			{
				return _nowlevel;
			}

			set
			{
				if (_nowlevel != value)
				{
					_nowlevel = value;
					GDEDataManager.SetInt(_key + "_" + nowlevelKey, _nowlevel);
				}
			}
		}

		/// <summary>
		/// nowcar
		/// </summary>
		public string nowcar
		{
			get
			{
				return _nowcar;
			}

			set
			{
				if (_nowcar != value)
				{
					_nowcar = value;
					GDEDataManager.SetString(_key + "_" + nowcarKey, _nowcar);
				}
			}
		}

		/// <summary>
		/// nowScene
		/// </summary>
		public string nowScene
		{
			get
			{
				return _nowScene;
			}

			set
			{
				if (_nowScene != value)
				{
					_nowScene = value;
					GDEDataManager.SetString(_key + "_" + nowSceneKey, _nowScene);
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
				dict.TryGetInt(moneyKey, out _money);
				dict.TryGetInt(nowlevelKey, out _nowlevel);
				dict.TryGetString(nowcarKey, out _nowcar);
				dict.TryGetString(nowSceneKey, out _nowScene);
				LoadFromSavedData( dataKey );
			}
		}

		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;

			_money = GDEDataManager.GetInt(_key + "_" + moneyKey, _money);
			_nowlevel = GDEDataManager.GetInt(_key + "_" + nowlevelKey, _nowlevel);
			_nowcar = GDEDataManager.GetString(_key + "_" + nowcarKey, _nowcar);
			_nowScene = GDEDataManager.GetString(_key + "_" + nowSceneKey, _nowScene);
		}
	}
}
