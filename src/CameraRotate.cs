using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    public float speed = 10f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns around the local Y axis at speed degrees per second, independent of frame rate.
        transform.Rotate(0f, speed * Time.deltaTime, 0f);
    }
}
