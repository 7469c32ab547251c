/*
 * Wraps MasterAudio for sound effects and playlists, and keeps two stored switches, sound mixer
 * and music, each of which counts as off when its volume is zero. Extra AudioSources played
 * outside MasterAudio are registered in static lists and muted together with these switches. One
 * of those lists is also muted while game time is frozen, meaning a time scale at or below 0.01. A
 * hidden checker object, created when the first such source is registered, watches each frame for
 * freeze changes and reapplies the mute. Instances also drive two UI toggles and a settings panel
 * tween.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using eeGames.SceneManage;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ExtensityMethodLibrary;
using eeGames.Widget;

public class SoundSetting : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;

    // 记录是否已经做过 MasterAudio 设置初始化
    bool hasInit;

    /// <summary>
    /// Single hidden instance made by CheckTimeFreezeCheckerManager; its Update gives the freeze
    /// polling a host even when no SoundSetting sits in the scene.
    /// </summary>
    static SoundSetting TimeFreezeChecker;
    private bool isSettingOpen;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Runs once per instance. The toggles are set from the stored volumes before the listeners are
    /// attached, so that first assignment does not call OnSound or OnMusic and write the volumes
    /// back.
    /// </summary>
    public void Init()
    {
        if (hasInit)
        {
            return;      // 防止多次执行　Init()
        }

        hasInit = true;

        if (sound != null)
        {
            sound.isOn = !MixerMuted;
            sound.onValueChanged.AddListener(OnSound);
        }
        if (music != null)
        {
            music.isOn = !MusicMuted;
            music.onValueChanged.AddListener(OnMusic);
        }

        FreshStaticList();
    }

    [ContextMenu("FreshStaticList")]
    public void FreshStaticList()
    {
        // Assigns references, not copies, so the view fields follow later changes to the static
        // lists.
        viewAdditionSoundList = additionSoundList;
        viewAdditionSoundMuteInTimeFreezeList = additionSoundMuteInTimeFreezeList;
        viewAdditionMusicList = additionMusicList;
    }

    #region 声音管理

    public static bool TimeFreeze
    {
        get
        {
            // Any time scale at or below 0.01 counts as frozen, so a scale of 0.005 mutes the
            // freeze list.
            return TimeManager.scale <= 0.01f;
        }
    }

    public static void CheckTimeFreezeCheckerManager()
    {
        if (TimeFreezeChecker == null)
        {
            TimeFreezeChecker = new GameObject("SoundsTimeFreezeChecker").AddComponent<SoundSetting>();
        }
    }

    void Update()
    {
        // Reacts only when the frozen state differs from the last applied one; while the mixer is
        // muted, every registered source is already muted.
        if (preNotMuteTimeFreeze != TimeFreeze && !MixerMuted)
        {
            CheckTimeScaleAdditionMixerMuted();
        }
    }

    public void OnSound(bool ison)
    {
        MixerMuted = !ison;
    }

    public void OnMusic(bool ison)
    {
        MusicMuted = !ison;
    }

    /// <summary>
    /// Toggles the "Setting" panel; isSettingOpen is kept per instance.
    /// </summary>
    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            OnOpenSetting();
        }
        else
        {
            OnCloseSetting();
        }
    }

    private void OnOpenSetting()
    {
        isSettingOpen = true;
        eeGames.Widget.UITween.ShowTween("Setting", true);
    }

    public void OnCloseSetting()
    {
        isSettingOpen = false;
        eeGames.Widget.UITween.HideTween("Setting", true);
    }

    static List<AudioSource> additionSoundList = new List<AudioSource>();         //所有附加声音
    static List<AudioSource> additionSoundMuteInTimeFreezeList = new List<AudioSource>();
    static List<AudioSource> additionMusicList = new List<AudioSource>();     //附加音乐

    private List<AudioSource> viewAdditionSoundList = new List<AudioSource>();         //所有附加声音
    private List<AudioSource> viewAdditionSoundMuteInTimeFreezeList = new List<AudioSource>();
    private List<AudioSource> viewAdditionMusicList = new List<AudioSource>();     //附加音乐

    /// <summary>
    /// Frozen state last applied to the freeze list; it starts false.
    /// </summary>
    static bool preNotMuteTimeFreeze = false;

    public static void CheckTimeScaleAdditionMixerMuted()
    {
        // Does nothing while the mixer is muted, so those sources stay muted.
        if (!MixerMuted)
        {
            preNotMuteTimeFreeze = TimeFreeze;
            if (TimeFreeze)
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, true);
            }
            else
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, false);
            }
        }
    }

    /// <summary>
    /// 播放声效
    /// </summary>
    /// <param name="sType"></param>
    public static void PlaySound(string sType)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            MasterAudio.PlaySound(sType);
        }
    }

    public static void PlaySound(string sType, float delay)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            DOVirtual.DelayedCall(delay, () => { MasterAudio.PlaySound(sType); });
        }
    }

    /// <summary>
    /// Returns the AudioSource of the variation MasterAudio played, or null for an empty name or
    /// when nothing played.
    /// </summary>
    public static AudioSource PlaySoundWithReturn(string sType, float volumePercentage = 1)
    {
        AudioSource result = null;
        if (!string.IsNullOrEmpty(sType))
        {
            var playResult = MasterAudio.PlaySound(sType, volumePercentage);
            if (playResult != null && playResult.ActingVariation != null)
            {
                result = playResult.ActingVariation.GetComponent<AudioSource>();
            }
            else
            {
                result = null;
            }
        }
        else
        {
            result = null;
        }
        return result;
    }

    public static void StopSound(string sType)
    {
        if (!string.IsNullOrEmpty(sType))
        {
            MasterAudio.StopAllOfSound(sType);
        }
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="playlistName"></param>
    public static void PlayMusic(string playlistName, float delayTime = 0.5f, bool ignoreTimeScale = true)
    {
        if (string.IsNullOrEmpty(playlistName))
        {
            return;
        }

        // A delay of zero or less starts the playlist at once; otherwise ignoreTimeScale decides
        // whether the wait runs while game time is frozen.
        if (delayTime > 0)
        {
            DOVirtual.DelayedCall(delayTime, () =>
            {
                StartPlaylist(playlistName);

            }, ignoreTimeScale);
        }
        else
        {
            StartPlaylist(playlistName);
        }
    }

    /// <summary>
    /// Starts the playlist when nothing is playing, and also when a playlist with another name is
    /// current.
    /// </summary>
    static void StartPlaylist(string playlistName)
    {
        if (MasterAudio.OnlyPlaylistController.PlaylistState != PlaylistController.PlaylistStates.Playing)
        {
            MasterAudio.StartPlaylist(playlistName);
        }

        if (MasterAudio.OnlyPlaylistController.PlaylistName != playlistName)
        {
            MasterAudio.StartPlaylist(playlistName);
        }
    }

    public static void PauseMusic()
    {
        MasterAudio.PauseAllPlaylists();
    }

    public static void ResumeMusic()
    {
        MasterAudio.ResumeAllPlaylists();
    }

    public static void StopMusic()
    {
        MasterAudio.StopAllPlaylists();
    }

    /// <summary>
    /// Muted means the stored mixer volume is exactly 0; the setter writes only 0 or 1.
    /// </summary>
    public static bool MixerMuted
    {
        get
        {
            return PersistentAudioSettings.MixerVolume == 0.0F;
        }

        set
        {
            PersistentAudioSettings.MixerVolume = value ? 0 : 1;
            ToggleMute(additionSoundList, value);
            // Unmuting while frozen leaves the freeze list muted until time runs again, when
            // Update calls CheckTimeScaleAdditionMixerMuted. Example: while frozen, OnSound(true)
            // unmutes the plain list only.
            if (value || !TimeFreeze)
            {
                ToggleMute(additionSoundMuteInTimeFreezeList, value);
            }
        }
    }

    /// <summary>
    /// Freeze-list sources start muted if the mixer is muted or time is frozen; registering one
    /// creates the checker so its Update starts polling.
    /// </summary>
    public static void AdditionSoundAudio(AudioSource audio, bool muteInTimeFreeze)
    {
        if (muteInTimeFreeze)
        {
            CheckTimeFreezeCheckerManager();
            AddToList(ref additionSoundMuteInTimeFreezeList, audio, MixerMuted || TimeFreeze);
        }
        else
        {
            AddToList(ref additionSoundList, audio, MixerMuted);
        }
    }

    public static void AdditionSoundAudio(List<AudioSource> audios, bool muteInTimeFreeze)
    {
        if (muteInTimeFreeze)
        {
            CheckTimeFreezeCheckerManager();
            AddToList(ref additionSoundMuteInTimeFreezeList, audios, MixerMuted || TimeFreeze);
        }
        else
        {
            AddToList(ref additionSoundList, audios, MixerMuted);
        }
    }

    public static bool MusicMuted
    {
        get
        {
            return PersistentAudioSettings.MusicVolume == 0.0F;
        }
        set
        {
            PersistentAudioSettings.MusicVolume = value ? 0 : 1;
            // Reads MusicMuted back from the volume just written, which equals value; playlists
            // are then paused or resumed to match.
            ToggleMute(additionMusicList, MusicMuted);
            if (value)
            {
                MasterAudio.PauseAllPlaylists();
            }
            else
            {
                MasterAudio.ResumeAllPlaylists();
            }
        }
    }

    public static void AdditionMusicAudio(AudioSource audio)
    {
        AddToList(ref additionMusicList, audio, MusicMuted);
    }

    static void AdditionMusicAudio(List<AudioSource> audios)
    {
        AddToList(ref additionMusicList, audios, MusicMuted);
    }

    /// <summary>
    /// Null or destroyed entries are skipped, and mute is written only where it differs.
    /// </summary>
    static void ToggleMute(List<AudioSource> list, bool mute)
    {
        if (list.Count == 0)
        {
            return;
        }
        var count = list.Count;
        for (int i = 0; i < count; i++)
        {
            if (list[i] != null && list[i].mute != mute)
            {
                list[i].mute = mute;
            }
        }
    }

    static void AddToList(ref List<AudioSource> list, AudioSource item, bool mute)
    {
        // Destroyed sources are pruned before the duplicate check. Mute is set only on a newly
        // added item; an item already in the list keeps its state.
        RemoveNullElement(ref list);

        if (item != null && !list.Contains(item))
        {
            list.Add(item);
            item.mute = mute;
        }
    }

    static void AddToList(ref List<AudioSource> list, List<AudioSource> items, bool mute)
    {
        RemoveNullElement(ref list);

        var count = items.Count;
        for (int i = 0; i < count; i++)
        {
            if (items[i] != null && !list.Contains(items[i]))
            {
                list.Add(items[i]);
            }
        }
        // Unlike the single-item version, mute is applied to every given item, including ones
        // already in the list.
        ToggleMute(items, mute);
    }

    /// <summary>
    /// Unity's == null is true for destroyed objects, so those are removed too; i-- rechecks the
    /// slot that the next element shifts into.
    /// </summary>
    static void RemoveNullElement(ref List<AudioSource> list)
    {
        if (list.Count == 0)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                list.RemoveAt(i);
                i--;
            }
        }
    }
    #endregion

}
