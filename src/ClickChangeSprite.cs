/*
 * Swaps a button's Image between an active sprite and an inactive sprite, and resizes the Image to
 * the new sprite's native size each time. The Image is fetched in Awake, so the state methods must
 * not run before Awake.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Button))]
public class ClickChangeSprite : MonoBehaviour
{

    Button button;
    Image _iamge;
    public bool isActivate;
    public Sprite ActivateSprite;
    public Sprite NoActivateSprite;
    public string ButtonName;
    public void ChangeState(bool activate)
    {
        isActivate = activate;
        if (isActivate)
        {
            _iamge.sprite = ActivateSprite;
        }
        else
        {
            _iamge.sprite = NoActivateSprite;
        }
        _iamge.SetNativeSize();
    }

    public void ActivateState()
    {
        _iamge.sprite = ActivateSprite;
        _iamge.SetNativeSize();
    }

    public void NoActivateState()
    {
        _iamge.sprite = NoActivateSprite;
        _iamge.SetNativeSize();
    }

    void Awake()
    {
        button = GetComponent<Button>(); 
        _iamge = GetComponent<Image>(); 
    }
}
