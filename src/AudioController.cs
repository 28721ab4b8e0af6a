/*
 * Plays sounds through a pool of reusable AudioEmitter objects created under one root transform.
 * The constructor registers the controller with Locator and builds the pool. Play takes an emitter
 * from the pool, configures it from AudioData, places it and starts it. Each emitter reports
 * completion through OnAudioEnded, which releases it back to the pool, where it is cleared and
 * deactivated. m_activeEmitters holds emitters between Get and Release, so StopAudios can reach
 * every sound that is still playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Pool;

public class AudioController
{
    private AudioMixer m_mixer;
    private GameSettings m_settings;
    private Transform m_audiosRoot;

    private AudioEmitter m_emitterPrefab;
    private IObjectPool<AudioEmitter> m_emitterPool;
    /// <summary>
    /// With collection checks on, the pool throws if an emitter that is already in the pool is
    /// released again.
    /// </summary>
    private bool m_collectionCheck = true;
    private int m_defaultCapacity = 10;
    /// <summary>
    /// Up to this many inactive emitters are kept; a release beyond that count sends the emitter to
    /// OnDestroyPool, which destroys it.
    /// </summary>
    private int m_maxPoolSize = 50;

    private List<AudioEmitter> m_activeEmitters = new List<AudioEmitter>();

    public AudioController(Transform root, AudioMixer mixer, GameSettings settings, AudioEmitter emitterPrefab)
    {
        m_audiosRoot = root;
        m_mixer = mixer;
        m_settings = settings;
        m_emitterPrefab = emitterPrefab;

        // Registered before the pool exists, so other code can find the controller through Locator
        // as soon as it is constructed.
        Locator.ProvideAudioController(this);

        Init();
    }

    private void Init()
    {
        InitializePool();
        m_activeEmitters.Clear();
    }

    private void InitializePool()
    {
        m_emitterPool = new ObjectPool<AudioEmitter>(
            CreateAudioEmitter,
            OnGetEmitter,
            OnReturnEmitter,
            OnDestroyPool,
            m_collectionCheck,
            m_defaultCapacity,
            m_maxPoolSize
        );
    }

    private AudioEmitter CreateAudioEmitter()
    {
        AudioEmitter emitter = Object.Instantiate(m_emitterPrefab, m_audiosRoot);
        // Subscribed once at creation and removed in OnDestroyPool, so a reused emitter never
        // holds duplicate handlers.
        emitter.OnAudioEnded += OnAudioEnded;
        emitter.gameObject.SetActive(false);

        return emitter;
    }

    private void OnGetEmitter(AudioEmitter emitter)
    {
        emitter.gameObject.SetActive(true);
        m_activeEmitters.Add(emitter);
    }

    private void OnReturnEmitter(AudioEmitter emitter)
    {
        emitter.Clear();
        emitter.gameObject.SetActive(false);
        // Release reaches here through OnAudioEnded, so a finished or stopped emitter leaves the
        // active list at the same moment it goes back to the pool.
        m_activeEmitters.Remove(emitter);
    }

    private void OnDestroyPool(AudioEmitter emitter)
    {
        emitter.OnAudioEnded -= OnAudioEnded;
        Object.Destroy(emitter.gameObject);
    }

    private void OnAudioEnded(AudioEmitter emitter)
    {
        m_emitterPool.Release(emitter);
    }

    public void Play(AudioData data, Vector3? position = null)
    {
        AudioEmitter emitter = m_emitterPool.Get();
        emitter.Initialize(data);
        // With no position given, the sound plays at the root transform, for example for
        // non-spatial UI sounds.
        emitter.transform.position = position ?? m_audiosRoot.position;
        emitter.Play();
    }

    public void StopAudios()
    {
        // Each Stop raises OnAudioEnded, which releases the emitter and removes it from
        // m_activeEmitters, so the loop runs over a copy of that list.
        foreach (AudioEmitter emitter in m_activeEmitters.ToArray())
        {
            emitter.Stop();
        }

        m_activeEmitters.Clear();
    }
}
