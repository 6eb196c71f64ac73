using UnityEngine;
using tangent.tomrun.constant;

namespace tangent.tomrun.sound
{
    /// <summary>
    /// Background music and effect sounds, each switched on or off by the player and kept in
    /// PlayerPrefs (1 on, 0 off; on by default). No audio is played here: each call is logged.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public enum EFFECT
        {
            Start,
            Coin,
            BoxCrush,
            ScoreCounting,
            Button,
        }

        public static SoundManager Instance { get; private set; }

        private bool m_bBGMPlaying;
        private float m_fPitch = 1f;

        void Awake()
        {
            Instance = this;
        }

        public bool IsBGMSound
        {
            get { return PlayerPrefs.GetInt(PlayerPrefsKey.BGM_SOUND_ON, PlayerPrefsValue.TRUE) == PlayerPrefsValue.TRUE; }
            private set { PlayerPrefs.SetInt(PlayerPrefsKey.BGM_SOUND_ON, value ? PlayerPrefsValue.TRUE : PlayerPrefsValue.FALSE); }
        }

        public bool IsEffectSound
        {
            get { return PlayerPrefs.GetInt(PlayerPrefsKey.EFFECT_SOUND_ON, PlayerPrefsValue.TRUE) == PlayerPrefsValue.TRUE; }
            private set { PlayerPrefs.SetInt(PlayerPrefsKey.EFFECT_SOUND_ON, value ? PlayerPrefsValue.TRUE : PlayerPrefsValue.FALSE); }
        }

        /// <summary>
        /// The music is wanted from here on; it sounds only while BGM is switched on.
        /// </summary>
        public void StartBGM()
        {
            m_bBGMPlaying = true;
            if (IsBGMSound)
                Debug.Log("SoundManager: BGM on, pitch " + m_fPitch);
        }

        public void StopBGM()
        {
            m_bBGMPlaying = false;
            Debug.Log("SoundManager: BGM off");
        }

        /// <summary>
        /// Turns the music setting over; music that was wanted resumes when it is switched back on.
        /// </summary>
        public void SwitchBGM()
        {
            IsBGMSound = !IsBGMSound;
            Debug.Log("SoundManager: BGM sound " + (IsBGMSound ? "on" : "off"));
            if (IsBGMSound && m_bBGMPlaying)
                StartBGM();
        }

        public void SwitchEffectSound()
        {
            IsEffectSound = !IsEffectSound;
            Debug.Log("SoundManager: effect sound " + (IsEffectSound ? "on" : "off"));
        }

        public void ChangePitch(float fPitch)
        {
            m_fPitch = fPitch;
        }

        public void PlayEffect(EFFECT eEffect)
        {
            PlayEffect(eEffect, 1f);
        }

        public void PlayEffect(EFFECT eEffect, float fPitch)
        {
            if (IsEffectSound)
                Debug.Log("SoundManager: effect " + eEffect + ", pitch " + fPitch);
        }

        public void StopEffect(EFFECT eEffect)
        {
            Debug.Log("SoundManager: stop effect " + eEffect);
        }
    }
}
