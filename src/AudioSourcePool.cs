/*
 * Pools AudioSource components. Sources stay disabled while idle, are enabled on Spawn and lose
 * their clip on Despawn. When the pool destroys one, the component itself is destroyed.
 */
using Zenject;
using UnityEngine;

namespace ObroMex
{
    public class AudioSourcePool : MemoryPool<AudioSource>
    {
        protected override void OnCreated(AudioSource item)
        {
            item.enabled = false;
        }

        protected override void OnDestroyed(AudioSource item)
        {
            Object.Destroy(item);
        }

        protected override void OnDespawned(AudioSource item)
        {
            item.enabled = false;
            item.clip = null;
        }

        protected override void Reinitialize(AudioSource item)
        {
            item.enabled = true;
        }
    }
}
