using UnityEngine;

public class BuYcarShakeButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Plays the "Shake" tween by name; the name must match a tween set up elsewhere.
    /// </summary>
    public void Shake()
    {
        eeGames.Widget.UITween.ShowTween("Shake",true);
    }
}
