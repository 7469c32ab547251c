/*
 * Produces crash feedback for a vehicle: sparks drawn from a small particle pool, a random impact
 * sound and, when deformation is on, dents in the listed meshes near each contact. Start builds
 * the spark pool under a child container. OnCollisionEnter filters hits by the controller's
 * crash-sound flag and by force. DeformMesh then pushes nearby vertices and clamps them against
 * the original vertices, which are copied on the first qualifying hit.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// 车辆变形脚本;
/// 在使用的时候需要设置为可变形的车辆;
/// </summary>
public class CarShakeSpark : MonoBehaviour
{


    [Header("开启车辆变形效果")]
    public bool isDeformable = false;  //是否开启车辆变形;
    public MeshFilter[] deformableMeshFilters; //可变形的网格过滤器;
    Vector3[] colliderVerts;

    /// <summary>
    /// Holds the undeformed vertex arrays, indexed like deformableMeshFilters and loaded on the
    /// first deformation.
    /// </summary>
    originalMeshVerts[] originalMeshData;

    //碰撞产生的火花;
    public GameObject contactSparkle;

    //本地的向量转换;
    Vector3 localVector;
    //碰撞火花的粒子容器;
    GameObject allContactParticles;
    //容器的大小;
    public int maximumContactSparkle = 5;

    public RMCRealisticMotorcycleController userCar;

    [Header("开启车辆坏损效果")]
    public bool useDamage = true;   //是否开启坏损效果;
    [Header("开启碰撞声音")]
    public bool isCrashPlayAudio = true;  //是否开启碰撞声音;
    /// <summary>
    /// Because the first name appears twice among four entries, it is picked half the time.
    /// </summary>
    string[] shakeAudio =
        new string[]{"DefaultCarImpact1", "DefaultCarImpact2",
        "DefaultCarImpact3" ,"DefaultCarImpact1" };


    //网格损坏随机化系数---偏移系数;
    public float randomizeVertices = 1;
    //当对象的碰撞检测半径比当前距离小时坏损;
    public float damageRadius = 0.5f;
    //网格最大的偏移值;
    public float maximumDamage = 0.5f;
    float minimumVertDistanceForDamagedMesh = 0.002f;
    //可以碰撞需要的最小的碰撞系数
    float minimumCollisionForce = 5;
    /// <summary>
    /// damageMultiplier is divided by 50 when it is used, so 1 means a dent of 1/50 of the relative
    /// velocity.
    /// </summary>
    public float damageMultiplier = 1;  //变形比率系数;

    //碰撞物体粒子特效容器;
    List<ParticleSystem> contactSparkeList = new List<ParticleSystem>();

    /// <summary>
    /// rot stays identity within this class, so passing it to DeformMesh does not change the dent
    /// direction.
    /// </summary>
    Quaternion rot = Quaternion.identity;

    /// <summary>
    /// sleep is cleared on the first impact strong enough to deform and is never set back here.
    /// </summary>
    [HideInInspector]
    public bool sleep = true;

    void Start()
    {
        if (userCar == null)
        {
            userCar = gameObject.GetComponent<RMCRealisticMotorcycleController>();
        }

        //初始化;
        allContactParticles = new GameObject(gameObject.name + "All Contact Particles");
        // Parenting the container at the vehicle's origin makes idle sparks travel with the
        // vehicle until a hit repositions them.
        allContactParticles.transform.SetParent(transform);
        allContactParticles.transform.localPosition = Vector3.zero;
        allContactParticles.transform.localRotation = Quaternion.identity;

        if (contactSparkle)
        {
            // The pool holds maximumContactSparkle systems, and emission starts off so none fires
            // until a collision.
            for (int i = 0; i < maximumContactSparkle; i++)
            {
                GameObject created = Instantiate(contactSparkle, transform.position, Quaternion.identity);
                created.transform.SetParent(allContactParticles.transform);
                contactSparkeList.Add(created.GetComponent<ParticleSystem>());
                created.GetComponent<ParticleSystem>().enableEmission = false;
            }

        }



    }

    #region CrashFunc

    void OnCollisionEnter(Collision collision)
    {

        // With a controller present and crashSoundEnable false, all collision handling is skipped,
        // including sparks and damage.
        if (userCar != null && !userCar.crashSoundEnable)
        {
            return;
        }

        if (useDamage)
        {
            // Sparks and sound fire on every collision when useDamage is on, before the force
            // check.
            CollisionParticles(collision.contacts[0].point);

            PlayCrashAudio();

            Vector3 relativeVelocity = collision.relativeVelocity;
            // This scales out hits along the vehicle's up axis. A contact normal parallel to up,
            // such as flat ground, gives a factor of 0; a side wall with a perpendicular normal
            // gives 1.
            relativeVelocity *= 1 - Mathf.Abs(Vector3.Dot(transform.up, collision.contacts[0].normal));

            // cos is 1 for a head-on hit along the normal and near 0 for a glancing one.
            float cos = Mathf.Abs(Vector3.Dot(collision.contacts[0].normal, relativeVelocity.normalized));
           
            // For example, a speed of 8 with cos 0.5 gives 4, which is below the threshold of 5,
            // so nothing deforms.
            if ((relativeVelocity.magnitude * cos) >= minimumCollisionForce)
            {

                sleep = false;
                // With a multiplier of 1, a relative velocity of 10 yields a local dent vector of
                // length 0.2.
                localVector = transform.InverseTransformDirection(relativeVelocity) * (damageMultiplier / 50f);

                if (isDeformable)
                {

                    // An empty array only logs an error; the loop below then does nothing.
                    if (deformableMeshFilters.Length == 0)
                    {
                        Debug.LogError("还未添加损害变形模型!!!");
                    }
                    // The first qualifying hit loads the data before any vertex moves, so the
                    // stored copy is undeformed.
                    if (originalMeshData == null)
                    {
                        LoadOriginalMeshData();
                    }

                    for (int i = 0; i < deformableMeshFilters.Length; i++)
                    {
                        DeformMesh(deformableMeshFilters[i].mesh, originalMeshData[i].meshVerts, collision, cos, deformableMeshFilters[i].transform, rot);

                    }
                }


            }

        }



    }
    #endregion

    void PlayCrashAudio()
    {
        if (isCrashPlayAudio)
        {
           
            MasterAudio.PlaySound(shakeAudio[Random.Range(0, shakeAudio.Length)]);
        }
    }

    /// <summary>
    /// 通过网格变形形成的坏损程度;
    /// </summary>
    /// <param name="mesh"></param>
    /// <param name="originalMesh"></param>
    /// <param name="collision"></param>
    /// <param name="cos"></param>
    /// <param name="meshTransform"></param>
    /// <param name="rot"></param>
    void DeformMesh(Mesh mesh, Vector3[] originalMesh, Collision collision, float cos, Transform meshTransform, Quaternion rot)
    {
        // The method edits a copy of the vertex array and writes it back once, after all contacts
        // are applied.
        Vector3[] vertices = mesh.vertices;


        foreach (ContactPoint contactPoints in collision.contacts)
        {

            // Converting the contact into the mesh's local space lets it be compared directly with
            // vertex positions.
            Vector3 collisionLocalPoiint = meshTransform.InverseTransformPoint(contactPoints.point);
            for (int i = 0; i < vertices.Length; i++)
            {

                Vector3 bounds = collisionLocalPoiint - vertices[i];

                // Only vertices inside damageRadius move, with linear falloff. With a radius of
                // 0.5, a vertex 0.25 away gets half of localVector × cos, plus a jitter of
                // randomizeVertices/500.
                if ((collisionLocalPoiint - vertices[i]).magnitude < damageRadius)
                {
                    vertices[i] += rot *

                            ((localVector * (damageRadius - (collisionLocalPoiint - vertices[i]).magnitude) / damageRadius)
                            * cos + Random.onUnitSphere * (randomizeVertices / 500.0f));
                    //最大偏移值越大，变化越大;如果超过最大变化偏移返回到最大值;
                    if (maximumDamage > 0)
                    {

                        // Displacement is measured from the original vertex. For example, with
                        // maximumDamage 0.5, a vertex moved 0.8 is pulled back to 0.5 along the
                        // same direction.
                        Vector3 bound = vertices[i] - originalMesh[i];

                        if ((vertices[i] - originalMesh[i]).magnitude > maximumDamage)
                        {

                            vertices[i] = originalMesh[i] + bound.normalized * maximumDamage; //通过距离？变向量然后乘以最大的距离值获取最大坏损的数据

                          }


                    }

                }


            }
        }

        mesh.vertices = vertices;
        // Normals and bounds are rebuilt so lighting and culling follow the new shape.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

    }
    //碰撞粒子特效;
    void CollisionParticles(Vector3 contactPoint)
    {
        // The first idle system in the pool is used; if all of them are playing, no spark appears.
        for (int i = 0; i < contactSparkeList.Count; i++)
        {
            if (contactSparkeList[i].isPlaying)
                continue;
            contactSparkeList[i].transform.position = contactPoint;
            contactSparkeList[i].enableEmission = true;
            contactSparkeList[i].Play();
            return;

        }

    }

    #region CreateDeformationFunc

    void LoadOriginalMeshData()
    {
        // originalMeshVerts is a struct, so each array element is assigned in place without
        // allocating objects.
        originalMeshData = new originalMeshVerts[deformableMeshFilters.Length];

        for (int i = 0; i < deformableMeshFilters.Length; i++)
        {

            originalMeshData[i].meshVerts = deformableMeshFilters[i].mesh.vertices;
        }



    }

    struct originalMeshVerts
    {
        public Vector3[] meshVerts;
    }
    #endregion

}
