/*
 * Serializable settings for one sound, which AudioEmitter.Initialize applies to its AudioSource;
 * Copy overwrites every field with another instance's values.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class AudioData
{
    public AudioClip Clip;
    public AudioMixerGroup Channel;
    public float Volume = 1.0f;
    public bool Loop = false;
    /// <summary>
    /// Becomes a spatial blend of 1 (fully 3D) when true and 0 (fully 2D) when false.
    /// </summary>
    public bool Spatial = false;
    public float MinDistance = 0.1f;
    public float MaxDistance = 10.0f;

    public void Copy(AudioData other)
    {
        Clip = other.Clip;
        Channel = other.Channel;
        Volume = other.Volume;
        Loop = other.Loop;
        Spatial = other.Spatial;
        MinDistance = other.MinDistance;
        MaxDistance = other.MaxDistance;
    }
}
