using System.Collections.Generic;
using UnityEngine;
using NetModel.Player;

namespace CustomTemplet
{
    /// <summary>
    /// The "Actor" of the custom template: holds the model's avatar, its audio and effect players
    /// and the hotspots, and receives the avatar's frame events.
    /// </summary>
    public class CustomActor : MonoBehaviour
    {
        public BaseAudioPlayer m_AudioPlayer { get; protected set; }
        public BaseEffectPlayer m_EffectPlayer { get; protected set; }

        private AudioSource m_AudioSource;
        private List<Trigger_Base> m_HotSpots = new List<Trigger_Base>();
        private bool m_AnimBackType;

        void Awake()
        {
            // The audio player takes the first AudioSource; the interaction audio has the second.
            gameObject.AddComponent<AudioSource>();
            m_AudioSource = gameObject.AddComponent<AudioSource>();
            m_AudioPlayer = gameObject.AddComponent<BaseAudioPlayer>();
            m_EffectPlayer = gameObject.AddComponent<BaseEffectPlayer>();
        }

        private BaseAvatar m_Avatar
        {
            get { return GetComponentInChildren<BaseAvatar>(); }
        }

        public void AddHotSpot(Trigger_Base hotSpot)
        {
            m_HotSpots.Add(hotSpot);
        }

        /// <summary>
        /// Plays the idle clip, resets audio and effects and opens every hotspot.
        /// </summary>
        public void BackToIdle_Custom()
        {
            if (m_Avatar)
            {
                m_Avatar.OnPlay(BaseAvatar.m_IdleTriggerName);
            }
            m_AudioPlayer.Reset();
            m_EffectPlayer.Reset();
            foreach (Trigger_Base hotSpot in m_HotSpots)
            {
                hotSpot.Open();
            }
        }

        /// <summary>
        /// Closes the hotspots and plays the clip; with animBackType, the clip's BackToIdle event
        /// returns the actor to idle.
        /// </summary>
        public void PlayAnimation(bool animBackType, string name, bool isLoop = false)
        {
            m_AnimBackType = animBackType;
            foreach (Trigger_Base hotSpot in m_HotSpots)
            {
                hotSpot.Close();
            }
            m_Avatar.OnPlay(isLoop, name);
        }

        public void PlayInterAudio(AudioClip clip)
        {
            m_AudioPlayer.Stop();
            m_AudioSource.clip = clip;
            m_AudioSource.Play();
        }

        public void PlayInterImage(Texture2D image)
        {
            GetComponentInChildren<CustomUIImgPlayer>().Play(image);
        }

        void OnPlayEff(int effID)
        {
            m_EffectPlayer.Play(m_Avatar.m_CurrentTrigger, effID);
        }

        void OnStopEff(int effID)
        {
            m_EffectPlayer.Stop(m_Avatar.m_CurrentTrigger, effID);
        }

        void ClearEffects()
        {
            m_EffectPlayer.Reset();
        }

        void OnPlaySnd(int sndID)
        {
            m_AudioPlayer.Play(m_Avatar.m_CurrentTrigger, sndID);
        }

        void OnStopSnd()
        {
            m_AudioPlayer.Stop();
        }

        void OnBackToIdle()
        {
            if (m_AnimBackType)
            {
                BackToIdle_Custom();
            }
        }
    }
}
