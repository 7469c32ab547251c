/*
 * Drives the settings panel: OpenSetting toggles it open and closed with the "Setting" tween.
 * OnSound and OnMusic flip the mute flags held in SoundSetting and refresh their on/off icons.
 * Start reads those flags, so the icons match the stored state when the scene opens.
 */
using eeGames.Widget;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Uniject;
using UnityEngine.Serialization;

public class EasySetting : MonoBehaviour
{
    public bool isHide;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;
    public bool music = true;
    public bool sound = true;
    public RectTransform buttonShowState;
    public bool isActivate = false;
    public void OpenSetting()
    {
        // Each call flips the panel, so a single button both opens and closes it.
        isActivate = !isActivate;
        if (isActivate)
        {
            // The x scale of 1 or -1 mirrors the indicator so it points the other way while the
            // panel is open.
            buttonShowState.localScale = new Vector3(1, 1, 1);
            UITween.ShowTween("Setting");
        }
        else
        {
            UITween.HideTween("Setting");
            buttonShowState.localScale = new Vector3(-1, 1, 1);
        }
    }
    void Start()
    {
        // The local flags mean "enabled", which is the inverse of SoundSetting's "muted" flags.
        sound = !SoundSetting.MixerMuted;
        music = !SoundSetting.MusicMuted;
        FreashMusicImage();
        FreashSoundImage();
    }

    private void FreashMusicImage()
    {
        // Icons are switched only when isHide is set; otherwise the flags still change but the
        // GameObjects are left alone.
        if (isHide)
        {
            if (musicOff)
            {
                musicOff.gameObject.SetActive(!music);
            }
            if (musicOn)
            {
                musicOn.gameObject.SetActive(music);
            }
        }

    }
    private void FreashSoundImage()
    {
        if (isHide)
        {

            if (soundOff)
            {
                soundOff.gameObject.SetActive(!sound);
            }

            if (soundOn)
            {
                soundOn.gameObject.SetActive(sound);
            }
        }
    }
    public void OnSound()
    {
        sound = !sound;
        SoundSetting.MixerMuted = !sound;
        FreashSoundImage();
    }
    public void OnMusic()
    {
        music = !music;
        SoundSetting.MusicMuted = !music;
        FreashMusicImage();
    }
}
