/*
 * Declares an audio player with global mute flags, plus play and control calls for individual
 * sounds.
 */
namespace ObroMex
{
    public interface IAudioPlayer
    {
        bool MuteAll { get; set; }

        bool MuteEffects { get; set; }

        bool MuteMusic { get; set; }

        /// <summary>
        /// Returns an int, and the later per-sound methods address a sound by an int audioId.
        /// </summary>
        int Play(string soundId, bool looped = false);

        int PlayMusic(string soundId, bool looped = false);

        void SetVolume(int audioId, float volume);

        void Stop(int audioId);

        void Mute(int audioId);

        void Unmute(int audioId);

        void Pause(int audioId);

        void Resume(int audioId);

        void Fade(int audioId, float volume, float duration);

        void StopAll();

        void LoadSounds(string path);
    }
}
