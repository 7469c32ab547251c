/*
 * Makes this renderer's own material copy pulse without end between its colour and half white,
 * taking 0.8 s each way. While show is true, it also draws a yellow gizmo sphere of radius 5.
 */
using UnityEngine;
using DG.Tweening;

public class Pai : MonoBehaviour {

    #region gizmos
    static bool show = true;
#endregion
    public Material mat;
    void Start () {
        mat = GetComponent<Renderer>().material;
        mat.DOColor(Color.white * 0.5f,0.8f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);

    }

	void Update () {

    }
    void OnDrawGizmos()
    {
        if (show)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, 5);
        }
    }
}
