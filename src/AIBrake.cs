using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// 机车刹车的路径寻找;
/// </summary>
public class AIBrake : MonoBehaviour
{
    //设置的路径的数组
    public SimplePath path;//设置好的路径
    public List<GameObject> pathPoints; //存储走过的路径点
    public int pathLenth;//路径点存储的;
    public Quaternion oldAngle; //原始角度
    public Vector3 oldPosition; //原始点的位置;
    public Transform targetPoint; //目标点的位置;
    public Quaternion targetAngle;//目标点的角度;
    public float smallDistance = 0.1f;//到达判定距离;

    float rotatetime;
    float runtime;

    void Start()
    {
        // The walk runs from the last list entry toward index 0, so pathPoints must hold at least
        // one point.
        pathPoints = path.pathPoints;
        pathLenth = pathPoints.Count;

        oldAngle = this.transform.rotation;
        oldPosition = this.transform.position;


        targetPoint = pathPoints[pathLenth - 1].transform;

        // Face the target only to capture its rotation, then restore the old one so Update can
        // ease between them.
        this.transform.forward = (targetPoint.position - this.transform.position).normalized;

        targetAngle = this.transform.rotation;

        this.transform.rotation = oldAngle;

        print(targetAngle.y);

    }
    void Update()
    {
        getTargetPoint();
        // With one point left the bike turns to it and moves onto it; with more it slides from point
        // to point.
        if (pathLenth == 1)
        {

            rotation(0.1f);

        }
        else if (pathLenth > 1)
        {
            Walk(0.5f);
        }
    }

    /// <summary>
    /// 获取路径目标点;
    /// </summary>
    public void runPath()
    {
        getTargetPoint();

    }

    /// <summary>
    /// 反转角度角度;
    /// </summary>
    public void rotation(float time)
    {

        // rotatetime is never reset: the last point is turned to and reached once.
        rotatetime += Time.deltaTime;


        if (rotatetime <= time)
        {
            var t = rotatetime / time;

            this.transform.rotation = Quaternion.Slerp(oldAngle, targetAngle, t);
            this.transform.position = Vector3.Lerp(oldPosition, targetPoint.position, t);

        }
        else {
            this.transform.rotation = targetAngle;
            this.transform.position = targetPoint.position;
        }

    }


    /// <summary>
    /// 走路到达相应的点;
    /// </summary>
    /// 
    public void Walk(float time)
    {

        runtime += Time.deltaTime;

        if (runtime <= time)
        {
            var t = runtime / time;
            this.transform.position = Vector3.Lerp(oldPosition, targetPoint.position, t);
        }
        else {
            this.transform.position = targetPoint.position;
        }
    }

    /// <summary>
    /// 获取目标点;
    /// </summary>
    public void getTargetPoint()
    {
        // Arrival means within smallDistance; pathLenth then drops by one, down to the last point.
        if (pathLenth > 1 && isGetPoint(this.transform.position, pathPoints[pathLenth - 1].transform.position))
        {

             pathLenth = pathLenth - 1;
             runtime = 0;
           
                targetPoint = pathPoints[pathLenth - 1].transform;
                oldPosition = this.transform.position;
                oldAngle = this.transform.rotation;
                this.transform.forward = (targetPoint.position - this.transform.position).normalized;
                targetAngle = this.transform.rotation;

                this.transform.rotation = oldAngle;
        }
        targetPoint = pathPoints[pathLenth - 1].transform;
    }


    /// <summary>
    /// Inclusive test: a distance exactly equal to smallDistance counts as arrived.
    /// </summary>
    public  bool isGetPoint(Vector3 poit1,Vector3 point2)
    {
        if (Vector3.Distance(poit1, point2) <= smallDistance)
        {
            return true;
        }

        return false;
    }


}
