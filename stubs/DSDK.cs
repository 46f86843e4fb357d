// Stand-in for the publisher's SDK (DSDKManager for analytics, DAudioController for sound): the level report
// goes to the log, and each sound is a player of an AudioSource that ends after its clip unless it loops.
using System;
using UnityEngine;

public static class DSDKManager
{
    public static void SendLevel(string level)
    {
        Debug.Log("SendLevel " + level);
    }
}

public class DAudioController : MonoBehaviour
{
    AudioSource source;
    Action onComplete;
    float played;

    public static DAudioController Play(AudioClip clip, float volume) => Play(clip, volume, null, false);

    public static DAudioController Play(AudioClip clip, float volume, Action onComplete, bool loop)
    {
        var go = new GameObject(clip.name, typeof(AudioSource));
        AudioSource source = go.GetComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.isPlaying = true;
        DAudioController player = go.AddComponent<DAudioController>();
        player.source = source;
        player.onComplete = onComplete;
        return player;
    }

    public void Pause()
    {
        source.paused = true;
    }

    public void UnPause()
    {
        source.paused = false;
    }

    void Update()
    {
        played += source.paused ? 0 : Time.deltaTime;
        if (!source.loop && played >= source.clip.length)
        {
            source.isPlaying = false;
            onComplete?.Invoke();
            Destroy(gameObject);
        }
    }
}
