using UnityEngine;
using UnityEngine.UI;

/// <summary>One icon of the level list: the level number, a lock, and the stars won when unlocked.</summary>
public class LevelIcon : MonoBehaviour
{
    public int level;
    public int starCount;
    public Text levelText;
    public GameObject lockObject;
    public GameObject[] stars;

    public void SetLock()
    {
        Fresh(false);
    }

    public void SetUnLock()
    {
        Fresh(true);
    }

    private void Fresh(bool unlock)
    {
        levelText.text = level.ToString();
        lockObject.SetActive(!unlock);
        for (int i = 0; i < stars.Length; i++)
            stars[i].SetActive(unlock && i < starCount);
    }
}
