using UnityEngine;

public class RoadPoint : MonoBehaviour
{
    public RoadPoint next;

    // Use this for initialization
    void Start()
    {

    }

    void LoadCar()
    {

    }
    // Update is called once per frame
    void Update()
    {



    }
    void OnDrawGizmos()
    {



    }


    void OnTriggerEnter(Collider other)
    {
        // Merging two touching points: this one takes the other's next link and the other is
        // removed.
        if (next == null && other.GetComponent<RoadPoint>())
        {
            next = other.GetComponent<RoadPoint>().next;
            Destroy(other.gameObject);
        }
    }
}
