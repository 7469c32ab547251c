// Stand-in for Realistic Car Controller's audio helper: NewAudioSource makes a child object of go, named
// audioName at go's position, holding an AudioSource at the asked volume (CarMachineCtrl.cs:60-62).
using UnityEngine;

public static class RCCCreateAudioSource
{
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject audioObject = new GameObject(audioName);
        audioObject.transform.SetParent(go.transform, false);
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.volume = volume;
        if (playNow) source.Play();
        if (destroyAfterFinished) Object.Destroy(audioObject, audioClip != null ? audioClip.length : 0f);
        return source;
    }
}
