using UnityEngine;

namespace Assets.Source.Audio
{
    /// <summary>
    /// Singleton for music and sounds: music on BGSource, the start sound and level results on
    /// levelResultSource, clicks and gear shifts on soundSource; basesAudios are the ambient
    /// sources of the game screens.
    /// </summary>
    public class AudioMaster : MonoBehaviour
    {
        public static AudioMaster instance;

        public AudioClip menuMusic;
        public AudioClip levelMusic;
        public AudioClip startSound;
        public AudioClip levelComplete;
        public AudioClip levelFailed;
        public AudioClip buttonClick;
        public AudioClip gearShift;

        public AudioSource[] basesAudios = new AudioSource[0];
        [HideInInspector]
        public AudioSource BGSource;
        [HideInInspector]
        public AudioSource levelResultSource;
        [HideInInspector]
        public AudioSource soundSource;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Makes the sources on the camera that is main now.
        /// </summary>
        public void RecreateSources()
        {
            GameObject cam = Camera.main.gameObject;
            BGSource = cam.AddComponent<AudioSource>();
            BGSource.loop = true;
            levelResultSource = cam.AddComponent<AudioSource>();
            soundSource = cam.AddComponent<AudioSource>();
        }

        public void PlayMenuBG() { Play(BGSource, menuMusic); }
        public void PlayLevelBG() { Play(BGSource, levelMusic); }
        public void StopPlaying() { BGSource.Stop(); }
        public void PlayStartSound() { Play(levelResultSource, startSound); }
        public void PlayLevelComplete() { Play(levelResultSource, levelComplete); }
        public void PlayLevelFailed() { Play(levelResultSource, levelFailed); }
        public void ButtonClick() { Play(soundSource, buttonClick); }
        public void GearShift() { Play(soundSource, gearShift); }

        private void Play(AudioSource source, AudioClip clip)
        {
            source.clip = clip;
            source.Play();
        }
    }
}
