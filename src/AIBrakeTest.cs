/*
 * Turns this object to face the last point of a SimplePath over a fixed time. Start computes that
 * facing rotation once through getRotation. Update then eases the current rotation toward it on
 * each frame until the elapsed time passes the limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIBrakeTest : MonoBehaviour
{
    public List<GameObject> paths;
    public SimplePath path;
    public float rotateTime;
    public Quaternion targetQuaternion;
    public float xSpeed;
    public float zSpeed;
    public float a;

    // Use this for initialization
    void Start()
    {
        paths = path.pathPoints;
        // getRotation reads the pose at call time, so the target facing is measured from where the
        // object starts.
        targetQuaternion = getRotation(paths[paths.Count - 1].transform);
    }
    void Update()
    {
        rotateSelf(10);
    }

    //设置旋转
   public void rotateSelf(float time)
    {
        rotateTime += Time.deltaTime;

        if (rotateTime <= time)
        {
            var t = rotateTime / time;
            print(t);

            // Each frame starts from the already-turned rotation, so the turn closes in faster
            // than t alone suggests and lands on the target when t reaches 1.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetQuaternion, t);


        }

    }




    public Quaternion getRotation(Transform targetTransform)
    {
        Quaternion targetQua = Quaternion.identity;
        var oldQua = transform.rotation;


        // Setting forward and then restoring the saved rotation yields the facing quaternion
        // without leaving the object turned.
        transform.forward = (targetTransform.position - transform.position).normalized;

        targetQua = transform.rotation;

        transform.rotation = oldQua;
        return targetQua;
    }

    public float getxSpeed(Transform targetTransform,float time)
    {
        xSpeed = targetTransform.position.x / time;
        return xSpeed;
    }




}
