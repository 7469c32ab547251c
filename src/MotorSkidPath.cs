/*
 * Moves the user's motorcycle through a list of points, working from the end of the list toward
 * the start and removing points as they are reached. Each doAi call is one step: while startSkid
 * is set, it lerps toward the last point while more than two remain, then steers along the rest
 * with goPath2. When goPath2 finishes, it sets iscomplete, and the next doAi call schedules the
 * get-on notification once, guarded by allcomplete. Because points are consumed, the list is used
 * up by one run.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityStandardAssets.Vehicles.Car;
/// <summary>
///  摩托车的走位脚本大概是3-2-1这样走序列的脚本;
/// </summary>

public class MotorSkidPath : MonoBehaviour
{

    public List<GameObject> paths;//存储的路径;

    public bool startSkid;  //开始走位;

    private RMCRealisticMotorcycleController usercar; //需要移动的车辆;

    public bool iscomplete;

    public bool allcomplete;

    void Start()
    {
        // CarParkGameRule.instanse must already exist when this Start runs.
        usercar = CarParkGameRule.instanse.userCar;

        startSkid = false;
        NotificationCenter.DefaultCenter.AddObserver(this,"initMotorPosition");

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void initMotorPosition()
    {
        // Posts MotorSkid with the last path point as the sender.
        point lastPoint = paths[paths.Count-1].GetComponent<point>();
        NotificationCenter.DefaultCenter.PostNotification(lastPoint, "MotorSkid");
    }

/// <summary>
/// 开启运行轨迹;
/// </summary>
public void doAi()
    {
        if (!allcomplete) {
            if (paths.Count > 0 && startSkid)
            {

                //第一条路径;
                if (paths.Count > 2)
                {

                    // For example, starting with 4 points, goPoint1 removes two of them before
                    // goPath2 takes over at 2.
                    goPoint1();
                }
                else if (paths.Count <= 2)
                {
                    goPath2();
                }

            }
            else {
                if (iscomplete) {
                    // goOnMotor runs by name 0.1 seconds later.
                    Invoke("goOnMotor", 0.1f);

                    // Setting allcomplete right away makes every later doAi call do nothing.
                    allcomplete = true;
                }
            }
        }
    }



    public void goOnMotor() {

        ParkingGetOnArea getOnArea = CarParkGameRule.instanse.currentMisiion.transform.GetComponentInChildren<ParkingGetOnArea>();

        NotificationCenter.DefaultCenter.PostNotification(getOnArea, "MotorBikeGetInAreaPark");
    }

    //换个机车的摄像区域;
    public void changeCarCamera()
    {
        CarParkGameRule.instanse.reverseCarCamera();
    }
    /// <summary>
    /// 02-行走轨迹;
    /// </summary>
    public bool goPoint1()
    {

        // Each call covers a fixed share of the remaining distance: at 60 fps, 5/60 is about 8%.
        // The approach slows near the point, and the 0.5 threshold ends it.
        if (Vector3.Distance(usercar.transform.position, paths[paths.Count - 1].transform.position) >= .5f)
        {
            usercar.transform.GetComponent<RMCRealisticMotorcycleController>().playSkidAudio(1);
            //4-1最先走的路径;
            usercar.transform.position = Vector3.Lerp(usercar.transform.position, paths[paths.Count - 1].transform.position, Time.deltaTime * 5);


            return false;
        }
        else {
            // Removing the reached point makes the next-to-last entry the target on the next call.
            paths.RemoveAt(paths.Count-1);
            


            return true;
        }



    }
    /// <summary>
    /// 1 摩托的第二段路线;
    /// </summary>
    public bool goPath2()
    {
        //3-1走到目标点的距离;
        if (Vector3.Distance(usercar.transform.position, paths[paths.Count - 1].transform.position) >= 1f)
        {
            usercar.transform.GetComponent<RMCRealisticMotorcycleController>().playSkidAudio(.5f);

            var oldRota = usercar.transform.rotation;

            // Setting forward and then restoring the rotation reads the facing toward the target
            // without keeping it.
            usercar.transform.forward = (paths[paths.Count - 1].transform.position - usercar.transform.position).normalized;

            var newRota = usercar.transform.rotation;

            usercar.transform.rotation = oldRota;

            // The bike advances 0.1 units along its current facing while its rotation blends 10%
            // toward the target, so it follows a curve rather than a straight line.
            usercar.transform.position = usercar.transform.position + usercar.transform.forward * 0.1f;

            usercar.transform.rotation = Quaternion.Lerp(usercar.transform.rotation, newRota, 0.1f);



            return false;
        }
        else
        {
            //量路程之后将摩托车的速度设置到0；
            //目的没有滑动的效果;
            if (paths.Count == 1)
            {
                // With two points left, reaching the last entry finishes the run without removing
                // it; a point is removed here only when exactly one remains.
                usercar.GetComponent<Rigidbody>().velocity = Vector3.zero;
                usercar.transform.GetComponent<RMCRealisticMotorcycleController>().playSkidAudio(0);
                //将最后一个移除;
                paths.RemoveAt(paths.Count - 1);


            }
            usercar.transform.GetComponent<RMCRealisticMotorcycleController>().playSkidAudio(0);

            usercar.GetComponent<Rigidbody>().velocity = Vector3.zero;

            // Clearing startSkid sends the next doAi call into its else branch, where iscomplete
            // schedules goOnMotor.
            iscomplete = true;
            startSkid = false;


            return true;


        }
    }

}
