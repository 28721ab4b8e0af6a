/*
 * Wraps an AudioSource and raises OnAudioEnded once a sound is done. Play starts a countdown equal
 * to the clip length for non-looping sounds, and Update raises the event on the frame the
 * countdown reaches zero. Stop raises the event at once. A looping sound therefore ends only
 * through Stop.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(AudioSource))]
public class AudioEmitter : MonoBehaviour
{
    private AudioSource m_source;
    public UnityAction<AudioEmitter> OnAudioEnded;

    public bool IsPlaying { get { return m_source.isPlaying; } }

    private bool m_isRunning = false;
    private float m_timer;

    private void Awake()
    {
        m_source = GetComponent<AudioSource>();
        m_timer = 0.0f;
        m_isRunning = false;
    }

    private void Update()
    {
        if (m_isRunning)
        {
            m_timer -= Time.deltaTime;

            if (m_timer <= 0)
            {
                // Cleared before invoking, so the event fires once per countdown.
                m_isRunning = false;
                OnAudioEnded?.Invoke(this);
            }
        }
    }

    public void Initialize(AudioData data)
    {
        m_source.clip = data.Clip;
        m_source.outputAudioMixerGroup = data.Channel;
        m_source.volume = data.Volume;
        m_source.loop = data.Loop;
        m_source.spatialBlend = data.Spatial ? 1 : 0;
        m_source.minDistance = data.MinDistance;
        m_source.maxDistance = data.MaxDistance;
    }

    public void Play()
    {
        m_source.Play();

        if (!m_source.loop)
        {
            // For a 2.5 s clip the timer starts at 2.5 and runs out on the first frame where the
            // summed deltaTime reaches 2.5.
            m_timer = m_source.clip.length;
            m_isRunning = true;
        }
    }

    public void Stop()
    {
        m_source.Stop();
        // Ends the timer too, so a stale one never ends the emitter's next sound.
        m_isRunning = false;
        OnAudioEnded?.Invoke(this);
    }

    /// <summary>
    /// Called by AudioController when the emitter is returned to the pool, so no clip or mixer
    /// group carries over to the next use.
    /// </summary>
    public void Clear()
    {
        m_source.Stop();
        m_source.clip = null;
        m_source.outputAudioMixerGroup = null;
    }
}
