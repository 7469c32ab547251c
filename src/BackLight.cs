/*
 * Fades this sprite in while its side's movement input or Jump is held, and fades it out
 * otherwise. Each frame, Update first checks vertical input together with the horizontal
 * direction, then Jump, and eases alpha toward 1 on the first match or toward 0 if nothing
 * matches.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BackLight : MonoBehaviour
{

    private SpriteRenderer sprender;
    public bool isRight;
    // Start is called before the first frame update
    void Start()
    {
        sprender = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(CrossPlatformInputManager.GetAxis("Vertical") != 0)
        {
            // isRight picks which horizontal sign counts; vertical input with zero or opposite
            // horizontal input falls through to the Jump check.
            if(isRight)
            {
                if(CrossPlatformInputManager.GetAxis("Horizontal") > 0)
                {
                    // The Lerp factor 5 * deltaTime closes part of the remaining gap each frame;
                    // at 60 fps that is about 0.083.
                    sprender.color = new Color(sprender.color.r, sprender.color.g, sprender.color.b, Mathf.Lerp(sprender.color.a, 1, 5 * Time.deltaTime));
                    return;
                }
            }
            else
            {
                if (CrossPlatformInputManager.GetAxis("Horizontal") < 0)
                {
                    sprender.color = new Color(sprender.color.r, sprender.color.g, sprender.color.b, Mathf.Lerp(sprender.color.a, 1, 5 * Time.deltaTime));
                    return;
                }
            }
        }
        if(CrossPlatformInputManager.GetButton("Jump"))
        {
            sprender.color = new Color(sprender.color.r, sprender.color.g, sprender.color.b, Mathf.Lerp(sprender.color.a, 1, 5 * Time.deltaTime));
            return;
        }
        sprender.color = new Color(sprender.color.r, sprender.color.g, sprender.color.b, Mathf.Lerp(sprender.color.a, 0, 5 * Time.deltaTime));
    }
}
