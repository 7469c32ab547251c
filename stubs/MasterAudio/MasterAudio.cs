// Stand-in for Master Audio (DarkTonic.MasterAudio): sound groups and the playlist keep their state on a hidden object
// made on first use and kept across scene loads, and every sound or playlist started writes a log line. Each sound
// group is a child object with a real AudioSource; the mixer and music volumes are kept in PlayerPrefs.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        static GameObject root;

        static GameObject Root()
        {
            if (root == null)
            {
                root = new GameObject("MasterAudio");
                Object.DontDestroyOnLoad(root);
                root.AddComponent<PlaylistController>();
            }
            return root;
        }

        /// <summary>Plays the group's one variation at once, at volumePercentage of the mixer volume. The game passes no pitch,
        /// no delay, no variation name and false for the two switches, so they change nothing here.</summary>
        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, bool option1 = false, bool option2 = false)
        {
            Transform group = Root().transform.Find(sType);
            if (group == null)
            {
                group = new GameObject(sType).transform;
                group.SetParent(root.transform);
                group.gameObject.AddComponent<AudioSource>();
                group.gameObject.AddComponent<SoundGroupVariation>();
            }
            AudioSource source = group.GetComponent<AudioSource>();
            source.volume = volumePercentage * (PersistentAudioSettings.MixerVolume ?? 1f);
            source.Play();
            Debug.Log("MasterAudio: play sound \"" + sType + "\"");
            return new PlaySoundResult { ActingVariation = group.GetComponent<SoundGroupVariation>() };
        }

        public static void PlaySound3DAndForget(string sType)
        {
            PlaySound(sType);
        }

        public static void StopAllOfSound(string sType)
        {
            Transform group = Root().transform.Find(sType);
            if (group != null) group.GetComponent<AudioSource>().Stop();
        }

        public static PlaylistController OnlyPlaylistController { get { return Root().GetComponent<PlaylistController>(); } }

        public static void StartPlaylist(string playlistName)
        {
            OnlyPlaylistController.PlaylistName = playlistName;
            OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Playing;
            Debug.Log("MasterAudio: start playlist \"" + playlistName + "\"");
        }

        public static void PauseAllPlaylists() { SetPlaylistState(PlaylistController.PlaylistStates.Playing, PlaylistController.PlaylistStates.Paused); }
        public static void ResumeAllPlaylists() { SetPlaylistState(PlaylistController.PlaylistStates.Paused, PlaylistController.PlaylistStates.Playing); }
        public static void StopAllPlaylists() { OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Stopped; }

        static void SetPlaylistState(PlaylistController.PlaylistStates from, PlaylistController.PlaylistStates to)
        {
            if (OnlyPlaylistController.PlaylistState == from) OnlyPlaylistController.PlaylistState = to;
        }
    }

    public class PlaylistController : MonoBehaviour
    {
        public enum PlaylistStates { Stopped, Playing, Paused }

        public string PlaylistName { get; internal set; }
        public PlaylistStates PlaylistState { get; internal set; }
    }

    /// <summary>The playing variation of a sound group; its object carries the AudioSource.</summary>
    public class SoundGroupVariation : MonoBehaviour { }

    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation { get; internal set; }
    }

    /// <summary>Volumes kept in PlayerPrefs; null until first set.</summary>
    public static class PersistentAudioSettings
    {
        public static float? MixerVolume { get { return Get("MA_MixerVolume"); } set { Set("MA_MixerVolume", value); } }
        public static float? MusicVolume { get { return Get("MA_MusicVolume"); } set { Set("MA_MusicVolume", value); } }

        static float? Get(string key) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null; }

        static void Set(string key, float? value)
        {
            if (value.HasValue) PlayerPrefs.SetFloat(key, value.Value); else PlayerPrefs.DeleteKey(key);
        }
    }
}
