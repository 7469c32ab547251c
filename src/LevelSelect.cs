/*
 * On Start, opens the page holding the user's current level, makes one icon per level data key and
 * sets each icon's number, stars and lock state from that entry. Back loads the Garage scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {

	public LevelListMaker maker;
	public SelectType1 pageSelect;



	// Use this for initialization
	void Start () {

        List<string> keyList = GDEDataExtensions.GetKeysList<GameDataEditor.GDELevelDataData>();

        pageSelect.SetAndClampNowPageIndex(maker.GetLevelPage(Main.Sington().GetUserData().nowlevel));

        List<GameObject> icons = maker.MakeList(keyList.Count);
        for (int i = 0; i < icons.Count; i++) 
        {
            GameDataEditor.GDELevelDataData ld;
            GDEDataExtensions.TryGetCustom(keyList[i], out ld);
            // Drops the key's first five characters and parses the rest as the level number. A
            // non-numeric remainder throws.
            icons[i].GetComponent<LevelIcon>().level = int.Parse(ld.Key.Remove(0,5));
            icons[i].GetComponent<LevelIcon>().starCount = ld.nowStars;
            if (!ld.isunlock)
            {
                icons[i].GetComponent<LevelIcon>().SetLock();
            }
            else 
            { 
                icons[i].GetComponent<LevelIcon>().SetUnLock();
            }           
        }
	}

	public void Back()
	{
		// Passes "Loading" as the second argument.
		Loading.LoadScene("Garage","Loading");
	}	
}
