/*
 * Plays pooled Unity audio clips by string id and tracks each playback under an integer handle.
 * LoadSounds fills the name-to-clip map, and this must happen before Play or PlayMusic can find a
 * clip. Each play spawns an AudioSource from the pool and records it with its music flag. Tick
 * batches frame time and, about every 0.2 seconds, returns finished sources to the pool and
 * advances volume fades. Global mute flags and per-handle mute are recombined whenever any of them
 * changes.
 */
using System;
using Zenject;
using UnityEngine;
using System.Collections.Generic;

namespace ObroMex
{
    public class AudioPlayer : IAudioPlayer, ITickable, IDisposable
    {
        /// <summary>
        /// Seconds of accumulated frame time between cleanup and fade passes, so fades move in
        /// steps of at least this size.
        /// </summary>
        private const float UpdateSoundInterval = 0.2f;

        private readonly AudioSourcePool _audioSourcePool;
        /// <summary>
        /// Live playbacks keyed by handle. Entries leave only through UpdateSounds or StopAll.
        /// </summary>
        private readonly Dictionary<int, AudioInstance>  _audioInstances;
        private readonly Dictionary<string, AudioClip> _audioClipsMap;

        private float _deltaTimeAccum;
        /// <summary>
        /// Last handle issued. Handles start at 1, so 0 can mean that nothing was played.
        /// </summary>
        private int _currentUid;

        private bool _muteAll;
        private bool _muteEffects;
        private bool _muteMusic;

        /// <summary>
        /// Reused between passes so that removal doesn't allocate a new list each time.
        /// </summary>
        private List<int> _idsToRemove;

        public AudioPlayer(AudioSourcePool audioSourcePool)
        {
            _audioSourcePool = audioSourcePool;
            _audioClipsMap = new Dictionary<string, AudioClip>();
            _audioInstances = new Dictionary<int, AudioInstance>();
            _idsToRemove = new List<int>();
        }

        public bool MuteAll
        {
            get { return _muteAll; }
            set
            {
                _muteAll = value;
                ApplyMuteState();
            }
        }

        public bool MuteEffects
        {
            get { return _muteEffects; }
            set
            {
                _muteEffects = value;
                ApplyMuteState();
            }
        }

        public bool MuteMusic
        {
            get { return _muteMusic; }
            set
            {
                _muteMusic = value;
                ApplyMuteState();
            }
        }

        public void LoadSounds(string path)
        {
            var clips = Resources.LoadAll<AudioClip>(path);
            foreach (var audioClip in clips)
            {
                // Indexer assignment lets a later load replace an earlier clip of the same name
                // instead of throwing.
                _audioClipsMap[audioClip.name] = audioClip;
            }
        }

        public int Play(string soundId, bool looped = false)
        {
            return PlayInternal(soundId, looped, false);
        }

        public int PlayMusic(string soundId, bool looped = false)
        {
            return PlayInternal(soundId, looped, true);
        }

        private int PlayInternal(string soundId, bool looped, bool music)
        {
            var audioClip = GetClip(soundId);
            if (audioClip == null)
            {
                if (Debug.isDebugBuild)
                    Debug.LogWarning($"Unknown sound {soundId}");

                // 0 is never issued as a handle, so the handle-based methods ignore it.
                return 0;
            }

            var audioId = ++_currentUid;

            var audioSource = _audioSourcePool.Spawn();
            audioSource.clip = audioClip;
            audioSource.loop = looped;
            // A new instance has no per-handle mute yet, so only the global flags apply here.
            audioSource.mute = _muteAll || (music ? _muteMusic : _muteEffects);
            
            _audioInstances.Add(audioId, new AudioInstance
            {
                Source = audioSource,
                Music = music
            });

            audioSource.Play();

            return audioId;
        }

        public void SetVolume(int audioId, float volume)
        {
            var info = GetAudioInstance(audioId); 
            if(info != null)
                info.Source.volume = volume;
        }

        /// <summary>
        /// The entry stays until the next UpdateSounds pass sees the source not playing and
        /// despawns it.
        /// </summary>
        public void Stop(int audioId)
        {
            var info = GetAudioInstance(audioId);
            if (info == null) return;

            info.Source.Stop();
        }

        /// <summary>
        /// Unlike Stop, this despawns every source at once and drops all handles.
        /// </summary>
        public void StopAll()
        {
            foreach (var audioInstance in _audioInstances.Values)
            {
                audioInstance.Source.Stop();
                _audioSourcePool.Despawn(audioInstance.Source);
            }

            _audioInstances.Clear();
        }

        public void Mute(int audioId)
        {
            var info = GetAudioInstance(audioId);
            if (info != null)
            {
                info.Mute = true;
                ApplyMuteState();   
            }
        }

        public void Unmute(int audioId)
        {
            var info = GetAudioInstance(audioId);
            if (info != null)
            {
                info.Mute = false;
                ApplyMuteState();
            }
        }

        public void Pause(int audioId)
        {
            var info = GetAudioInstance(audioId);
            if (info != null)
            {
                // Paused keeps UpdateSounds from treating the silent source as finished and
                // despawning it.
                info.Paused = true;
                info.Source.Pause();
            }
        }

        public void Resume(int audioId)
        {
            var info = GetAudioInstance(audioId);
            if (info != null)
            {
                info.Paused = false;
                info.Source.UnPause();
            }
        }

        /// <summary>
        /// Targets within 0.01 of the current volume are ignored. The tween itself runs in
        /// UpdateSounds. For example, fading from 1 to 0 over 1 second gives volume 0.5 on the pass
        /// at 0.5 seconds.
        /// </summary>
        public void Fade(int audioId, float volume, float duration)
        {
            var info = GetAudioInstance(audioId);
            if (info != null && Math.Abs(info.Source.volume - volume) > 0.01f)
            {
                info.TweeningNow = true;
                info.StartVolume = info.Source.volume;
                info.TargetVolume = volume;
                info.TweeningTime = 0f;
                info.TweeningDuration = duration;
            }
        }

        /// <summary>
        /// Frees sources that stopped on their own unless they are paused, and steps fades by the
        /// accumulated time.
        /// </summary>
        private void UpdateSounds(float dt)
        {
            if (_audioInstances.Count == 0) return;

            _idsToRemove.Clear();
            foreach (var audioId in _audioInstances.Keys)
            {
                var audioInstance = _audioInstances[audioId];
                if (!audioInstance.Paused && !audioInstance.Source.isPlaying)
                {
                    _audioSourcePool.Despawn(audioInstance.Source);
                    _idsToRemove.Add(audioId);
                    continue;
                }

                if (audioInstance.TweeningNow)
                {
                    audioInstance.TweeningTime += dt;
                    // A zero duration gives an infinite ratio after a positive step. Clamp01 turns
                    // that into 1, so the volume jumps straight to the target.
                    var normTime = Mathf.Clamp01(audioInstance.TweeningTime / audioInstance.TweeningDuration);
                    audioInstance.Source.volume =
                        Mathf.Lerp(audioInstance.StartVolume, audioInstance.TargetVolume, normTime);
                    audioInstance.TweeningNow = normTime < 1f;
                }
            }

            // Removal waits until after the loop because changing a Dictionary while enumerating
            // its keys throws.
            foreach (var id in _idsToRemove)
            {
                _audioInstances.Remove(id);
            }
        }
        
        #region ITickable implementations

        public void Tick()
        {
            // For example, at about 0.016 s per frame, the 13th frame brings the total to about
            // 0.208. That sum is passed whole and then reset.
            _deltaTimeAccum += Time.deltaTime;
            if (_deltaTimeAccum >= UpdateSoundInterval)
            {
                UpdateSounds(_deltaTimeAccum);
                _deltaTimeAccum = 0f;
            }
        }

        #endregion

        #region IDisposable implementations

        public void Dispose()
        {
            StopAll();
            _audioSourcePool.Clear();
        }

        #endregion

        private void ApplyMuteState()
        {
            foreach (var audioInstance in _audioInstances.Values)
            {
                // Any one of global, per-handle or category mute silences a source.
                audioInstance.Source.mute = MuteAll || audioInstance.Mute || (audioInstance.Music ? MuteMusic : MuteEffects);
            }
        }

        private AudioInstance GetAudioInstance(int audioId)
        {
            AudioInstance info;
            return _audioInstances.TryGetValue(audioId, out info) ? info : null;
        }

        private AudioClip GetClip(string soundId)
        {
            AudioClip audioClip;
            return _audioClipsMap.TryGetValue(soundId, out audioClip) ? audioClip : null;
        }

        /// <summary>
        /// Per-handle state: the pooled source, its category, its mute and pause flags, and fade
        /// progress.
        /// </summary>
        private class AudioInstance
        {
            public AudioSource Source { get; set; }
            public bool TweeningNow { get; set; }
            public float TweeningDuration { get; set; }
            public float TweeningTime { get; set; }
            public float StartVolume { get; set; }
            public float TargetVolume { get; set; }
            public bool Music { get; set; }
            public bool Mute { get; set; }
            public bool Paused { get; set; }
        }
    }
}
