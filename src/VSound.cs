/*
 * Plays clips through one static pool of AudioSources, reusing the first idle one and adding a new
 * source only when every pooled one is busy.
 */
using System.Collections.Generic;
using UnityEngine;

public static class VSound
{
    public static List<AudioSource> sourceL = new List<AudioSource>();
    public static AudioClip tapClip;

    public static void Play(AudioClip clip)
    {
        AudioSource source = sourceL.Find(s => !s.isPlaying);
        if (source == null)
        {
            source = new GameObject("sound").AddComponent<AudioSource>();
            sourceL.Add(source);
        }
        source.clip = clip;
        source.Play();
    }

    public static void Tap() => Play(tapClip);

    /// <summary>
    /// Stopping keeps the sources pooled for reuse; DestroyAllSounds removes them and empties the
    /// list.
    /// </summary>
    public static void StopAllSounds() => sourceL.ForEach(s => s.Stop());

    public static void DestroyAllSounds()
    {
        sourceL.ForEach(s => Object.Destroy(s.gameObject));
        sourceL.Clear();
    }
}
