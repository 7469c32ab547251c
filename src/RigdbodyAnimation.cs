/*
 * Makes a scene prop react to vehicle hits while keeping physics off until needed. With
 * destoryRigidbody set, Start removes the Rigidbody and adds enlarged trigger boxes. A vehicle
 * entering one of them adds a new Rigidbody with the saved mass and drag. A vehicle collision
 * plays a sound near the player's car and schedules ResetState after ResetTime, which puts the
 * prop back at its saved pose. Ground impacts play a random sound, but only after the first five
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// 因为性能问题，模型被撞采用开关刚体组件来处理。
/// 如果导入模型时物体下存在子物体，检查父物体Boxcollider为包裹全部子物体
/// 子物体也存在Boxcollider类型组件，按子物体存在顺序依次生成
/// 无碰体撞停后原地不动，不进行相加碰撞器计算
/// </summary>
public class RigdbodyAnimation : MonoBehaviour {

    //放入主体的模型，检查Boxcollider类型为包裹整体
    public bool isHit = false;

    //等待重置时间
    [Header("等待重置时间")]
    float ResetTime = 30;

    //碰撞发出的声音
    [Header("碰撞发出的声音")]
    public string hitSounds= "Smash_WoodBreak05";

    //碰撞地面的声音
    string[] randomHitSound = {
        "Explo_Small_Plastic1",
        "Explo_Small_Plastic2",
        "Explo_Small_Plastic3",
        };

    /// <summary>
    /// This is always true here, so destroying the Rigidbody always comes with adding triggers.
    /// </summary>
    private bool useTrigger = true;

    public float triggerMultiValue = 3f;

    public Rigidbody rigi;
    public List<BoxCollider> boxCollider=new List<BoxCollider>();
    public List<BoxCollider> boxTrigger = new List<BoxCollider>();

    bool isWaitReset = false;
    public bool destoryRigidbody = true;
    public float targetDrag = 0.05f;
    public float targetMass = 1f;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which fills rigi and
    /// the collider list.
    /// </summary>
    void Reset()
    {
        GetBoxColliders();
    }
    

    void Awake()
    {
        // The body is kinematic from Awake, so it does not move before Start configures it.
        if(rigi!=null)
        rigi.isKinematic = true;
    }

    void Start()
    {
        // Mass and drag are saved before the Rigidbody may be destroyed below, so a Rigidbody
        // added later can copy them.
        RecoverInitPos();
        if (!destoryRigidbody)
        {
            rigi.isKinematic = false;
            if (isHit)
            {
                rigi.freezeRotation = true;
            }
            rigi.Sleep();
            rigi.velocity = Vector3.zero;

        }
        else
        {
            Destroy(rigi);
            if (useTrigger)
            {
                //获取指定多倍大小的Trigger碰撞体
                if (boxCollider.Count == 0)
                {
                    GetBoxColliders();
                }
                // The list is filled before any trigger box is added, so the new boxes are not
                // scaled again.
                for (int i = 0; i < boxCollider.Count; i++)
                {
                    BoxCollider bco = gameObject.AddComponent<BoxCollider>();
                    bco.isTrigger = true;
                    bco.center = boxCollider[i].center;
                    bco.size = GetMultiSize(boxCollider[i].size, triggerMultiValue);
                    boxTrigger.Add(bco);

                }
            }

        }
        isSound = false;
        // Ground sounds stay off until OpenSound runs, 5 seconds after Start.
        Invoke("OpenSound", 5);

    }

    [ContextMenu("GetBoxColliders")]
    void GetBoxColliders()
    {
        
        rigi = GetComponent<Rigidbody>();
        // AddRange appends to what is already listed, so each run adds the boxes again.
        boxCollider.AddRange(gameObject.GetComponents<BoxCollider>());

    }

    /// <summary>
    /// 获取制定倍数的碰撞体大小
    /// </summary>
    /// <param name="oldsize">原size值</param>
    /// <param name="multi">倍数大小</param>
    /// <returns></returns>
    public Vector3 GetMultiSize(Vector3 oldsize,float multi)
    {
        // Scales every axis except the largest, which keeps its size; ties go to x, then y.
        // Example: (1, 4, 2) × 3 gives (3, 4, 6).
        Vector3 size = oldsize * multi;
        float maxnum=Mathf.Max(oldsize.x,oldsize.y,oldsize.z);
        if (oldsize.x==maxnum)
        {
            size.x=oldsize.x;
        }else if(oldsize.y == maxnum)
        {
            size.y = oldsize.y;

        }else
        {
            size.z = oldsize.z;
        }
        return size;
    }

    bool isSound  = false;
    void OpenSound()
    {
        isSound = true;
    }

    Vector3 initPosition;
    Vector3 initRotation;

    void RecoverInitPos()
    {
        if (rigi)
        {
            targetMass = rigi.mass;
            targetDrag = rigi.drag;

        }
        initPosition = transform.position;
        initRotation = transform.eulerAngles;
    }

    void OnCollisionEnter(Collision coll)
    {
        if (!isWaitReset)
        {
            // Only the Vehicle layer starts a hit. While a reset is pending, further hits are
            // ignored.
            if (coll.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
            {
                if (rigi != null)
                {
                    if (isHit)
                    {
                        rigi.isKinematic = false;
                        rigi.freezeRotation = false;
                        // An isHit prop stops being kinematic, is unfrozen and takes the vehicle's
                        // velocity. The vehicle must have a Rigidbody.
                        rigi.velocity= coll.gameObject.GetComponent<Rigidbody>().velocity ;
                    }
                    rigi.WakeUp();
                }

                if (CheckPlayDistance())
                {
                    MasterAudio.PlaySound3DAndForget(hitSounds);
                }

                StartReset();

            }
        }

        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground") && isSound)
        {
            //如果碰撞的是地面
            if (CheckPlayDistance())
            {
                MasterAudio.PlaySound3DAndForget(randomHitSound[Random.Range(0, randomHitSound.Length)]);

            }

        }

    }


    void OnTriggerEnter(Collider coll)
    {
        // Only solid colliders count, so other triggers do not create a Rigidbody.
        if (!coll.isTrigger)
        {
            if (!isWaitReset)
            {
                if (coll.gameObject.layer == LayerMask.NameToLayer("Vehicle"))
                {
                    if (rigi == null)
                    {
                        //物体的刚体给主车体添加
                        rigi = gameObject.AddComponent<Rigidbody>();
                        rigi.drag = targetDrag;
                        rigi.mass = targetMass;
                        if (isHit)
                        {
                            rigi.freezeRotation = true;
                        }
                    }
                }
            }

        }
    }

    bool CheckPlayDistance()
    {
        if (CarParkGameRule.instanse)
        {
            if (CarParkGameRule.instanse.userCar)
            {
                // Sounds play only within 10 units of the player's car. The result is false when
                // there is no game rule or no car.
                return (Vector3.Distance(transform.position, CarParkGameRule.instanse.userCar.transform.position) < 10);
            }
        }
        return false;
    }

    void StartReset()
    {
        isWaitReset = true;
        Invoke("ResetState", ResetTime);
    }

    void ResetState()
    {
        if (isWaitReset)
        {
            if (rigi != null)
            {
                if (destoryRigidbody)
                {
                    Destroy(rigi);
                }
                rigi.velocity = Vector3.zero;
                if (isHit)
                {
                    rigi.freezeRotation = true;
                }
                rigi.Sleep();
            }
            transform.position = initPosition;
            transform.eulerAngles = initRotation;
            isWaitReset = false;
        }
    }

}
