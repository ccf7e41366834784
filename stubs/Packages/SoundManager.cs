// Stand-in for the AllevanTools SoundManager Asset Store package: there is no audio device here, so
// it keeps what would play and at what volume.
using UnityEngine;

namespace AllevanTools.SoundManager
{
    public static class SoundManager
    {
        public static float globalSoundsVolume = 1;
        public static float globalUISoundsVolume = 1;
        public static float globalMusicVolume = 1;

        public static AudioClip music { get; private set; }

        public static bool musicPaused { get; private set; }

        /// <summary>The sound, UI sound or impact last played.</summary>
        public static AudioClip lastSound { get; private set; }

        public static void PlayMusic(AudioClip clip)
        {
            music = clip;
            musicPaused = false;
            Debug.Log("SoundManager: music " + clip + " at volume " + globalMusicVolume);
        }

        public static void PauseAllMusic()
        {
            musicPaused = true;
            Debug.Log("SoundManager: music paused");
        }

        public static void ResumeAllMusic()
        {
            musicPaused = false;
            Debug.Log("SoundManager: music resumed");
        }

        public static void PlaySound(AudioClip clip) => lastSound = clip;

        public static void PlayUISound(AudioClip clip) => lastSound = clip;

        public static void PlayImpactSound(AudioClip clip, float volume) => lastSound = clip;

        public static void StopAllSounds() => lastSound = null;
    }
}
