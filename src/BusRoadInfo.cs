using UnityEngine;

public class BusRoadInfo : MonoBehaviour
{
    /// <summary>
    /// Waypoints passengers follow to board, in array order.
    /// </summary>
    public Transform[] list;
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
