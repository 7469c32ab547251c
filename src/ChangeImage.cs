/*
 * Keeps groups of UI toggles keyed by TypeName in a static registry, so activating one member by
 * its ImageName deactivates the rest of its group. Each instance joins its group in Awake and
 * leaves it in OnDestroy. ChangeImageState walks one group and calls SetImage on every member,
 * which swaps the sprite when isImageChange is set and plays the show or hide tween named by
 * UiAimaName.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using eeGames.Widget;

public class ChangeImage : MonoBehaviour
{
    public string TypeName;
    public string ImageName;
    public string UiAimaName;
    public Image _image;
    public Sprite ActivateImage;
    public Sprite NoActivateImage;
    Button button;
    public bool isActivate;
    public bool isImageChange;
    public UnityEvent ClickEvent;//点击时触发的事件不止一个
    /// <summary>
    /// Static registry of instances by group name. It is shared across scenes; an instance leaves
    /// its group when it is destroyed.
    /// </summary>
    static Dictionary<string, List<ChangeImage>> allChangeImage = new Dictionary<string, List<ChangeImage>>();
    /// <summary>
    /// The group list is created on first use; registering the same instance twice leaves two
    /// entries, so it is visited twice per state change.
    /// </summary>
    public static void AddChangeImage(string typename, ChangeImage changeImage)
    {
        if (!allChangeImage.ContainsKey(typename))
        {
            allChangeImage.Add(typename, new List<ChangeImage>());
        }
        allChangeImage[typename].Add(changeImage);
    }
    public static void ChangeImageState(string typename, string showName)
    {
        Debug.Log("变化状态"+showName);
        if (!allChangeImage.ContainsKey(typename))
        {
            Debug.LogError("不存在该类型--->" + typename);
            return;
        }
        // For a group "Tab" holding members named "A" and "B", ChangeImageState("Tab", "B")
        // activates B and deactivates A; a showName that matches no member deactivates the whole
        // group.
        for (int i = 0; i < allChangeImage[typename].Count; i++)
        {
            if (showName == allChangeImage[typename][i].ImageName)
            {
                allChangeImage[typename][i].SetImage(true);
            }
            else
            {
                allChangeImage[typename][i].SetImage(false);
            }
        }
    }
    private void Awake()
    {
        // An instance with an empty TypeName never joins a group, so ChangeImageState cannot reach
        // it.
        if (TypeName != string.Empty)
        {
            AddToGroupChangeImage();
        }
        // Ensures an Image exists, because SetImage writes sprites into _image.
        _image = GetComponent<Image>();
        if (!_image)
        {
            _image = gameObject.AddComponent<Image>();
        }
        button = GetComponent<Button>();
        if (!button)
        {
            gameObject.AddComponent<Button>();
        }
    }
    private void Start()
    {
    }
    private void OnDestroy()
    {
        if (allChangeImage.ContainsKey(TypeName))
        {
            allChangeImage[TypeName].Remove(this);
        }
    }
    public void AddToGroupChangeImage()
    {
        AddChangeImage(TypeName, this);
    }
    public void SetImage(bool  activate)
    {
        // An unchanged state returns early, so sprite swaps and tweens run only on a real
        // transition and a member that is already inactive is not hidden again.
        if (activate == isActivate)
        {
            return;
        }
        if (!activate)
        {
            isActivate = false;
            if (_image && isImageChange)
            {
                _image.sprite = NoActivateImage;
                // Resizes the rect to the new sprite's pixel size, since the two sprites may
                // differ in size.
                _image.SetNativeSize();
            }
            UITween.HideTween(UiAimaName);
        }
        else
        {
            isActivate = true;
            if (_image && isImageChange)
            {
                _image.sprite = ActivateImage;
                _image.SetNativeSize();
            }

            UITween.ShowTween(UiAimaName);
        }
        isActivate = activate;
    }
}
