using UnityEngine;

/// <summary>The level and scene select panel of the garage; Show opens it.</summary>
public class LevelAndScenePanelControl : MonoBehaviour
{
    public static LevelAndScenePanelControl instance;
    public GameObject panel;

    void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        panel.SetActive(true);
    }
}
