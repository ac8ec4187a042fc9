/*
 * Plays audio clips grouped by animation name. InitAudios registers a list per key, Play(key, id)
 * picks one entry, and OnPlay starts its clip on the AudioSource found in Awake. Each frame Update
 * counts the clip's remaining time down through OnUpdate and OnPlayEndClear and calls Stop near
 * the end, while Pause freezes that countdown. Subclasses hook in by overriding the virtual play,
 * stop and update steps.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using NetModel.Data;

namespace NetModel.Player
{
    public class BaseAudioPlayer : MonoBehaviour
    {
        protected Dictionary<string, List<AudioClipData>> m_AudioClipDatas;
        protected AudioSource m_AudioSource;
        protected AudioClipData m_CurrentData;

        /// <summary>
        /// Positive values are seconds left, counted down in OnPlayEndClear while not paused. -1
        /// means no clip or finished, and 0 means stopped.
        /// </summary>
        protected float m_ClipLength; // 记录一个 clip 的长度，主要用于在播放一半的时候暂停再继续播放
        protected bool m_IsPaused;


        void Awake()
        {
            m_AudioSource = GetComponent<AudioSource>();
            m_AudioClipDatas = new Dictionary<string, List<AudioClipData>>();
        }

        /// <summary>  
        /// 根据不同动画名 ，对应不同的 效果列表  
        /// </summary>  
        public void InitAudios(string key, List<AudioClipData> audioList)
        {
            // A repeated key is logged and ignored, so the first list registered for an animation
            // stays.
            if (m_AudioClipDatas.ContainsKey(key))
            {
                Debug.LogError("动画" + key + "的音频数据已存在");
                return;
            }
            m_AudioClipDatas.Add(key, audioList);
        }

        /// <summary>  
        /// 播放 （外部接口）  
        /// </summary>   
        public void Play(string key, int id)
        {
            List<AudioClipData> datas = null;
            if (m_AudioClipDatas.TryGetValue(key, out datas))
            {
                // Any failed lookup also clears m_CurrentData, so it only refers to a clip that
                // was actually started.
                if (id >= 0 && id < datas.Count)
                {
                    OnPlay(datas[id]);
                }
                else
                {
                    m_CurrentData = null;
                    Debug.LogError(string.Format("播放音频ID越界： 动画名：{0};   id: {1}", key, id));
                }
            }
            else
            {
                m_CurrentData = null;
                Debug.LogError("音频播放播放：动画未使用，或者动画不存在： " + key);
            }
        }

        /// <summary>  
        /// 真正的播放  
        /// </summary> 
        protected virtual void OnPlay(AudioClipData data)
        {
            m_CurrentData = data;
            m_AudioSource.clip = m_CurrentData.m_Clip;
            m_AudioSource.Play();
            m_IsPaused = false;

            // A null clip gets -1 so the countdown never runs for it.
            if (m_AudioSource.clip)
                m_ClipLength = m_CurrentData.m_Clip.length;
            else
                m_ClipLength = -1;
        }


        /// <summary>  
        /// 暂停 继续  
        /// </summary>   
        public virtual void Pause()
        {
            Debug.Log("Pause Clip");
            m_AudioSource.Pause();
            m_IsPaused = true;
        }
        public virtual void UnPause()
        {
            Debug.Log("UnPause Audio");
            // Stop sets the clip to null, so unpausing after a stop leaves the source silent but
            // still clears the paused flag.
            if (m_AudioSource.clip)/*不让停止后，触发继续。*/
                m_AudioSource.UnPause();
            m_IsPaused = false;
        }

        #region 停止和重置

        public virtual void Stop()
        {
            m_AudioSource.clip = null;
            m_AudioSource.Stop();

            m_ClipLength = 0f;
        }
        /// <summary>
        /// Unlike Stop, Reset leaves m_ClipLength as it is, so a running countdown still ends with
        /// a Stop call.
        /// </summary>
        public virtual void Reset()
        {
            m_CurrentData = null;
            m_AudioSource.clip = null;
            m_AudioSource.Stop();
        }

        #endregion


        void Update()
        {
            this.OnUpdate(Time.deltaTime);
        }
        protected virtual void OnUpdate(float delta)
        {
            this.OnPlayEndClear(delta);
        }

        protected virtual void OnPlayEndClear(float delta)
        {
            // Example: with a 2 s clip and 0.02 s frames, 99 frames pass before the remainder
            // falls to 0.02 or less and Stop runs.
            if (m_ClipLength > 0 && !m_IsPaused)
            {
                m_ClipLength -= delta;
                if (m_ClipLength <= delta)
                {
                    m_ClipLength = -1;
                    Stop();
                }
            }
        }


        #region 音量控制

        public virtual bool ToggleMute()
        {
            // Returns the new mute state.
            m_AudioSource.mute = !m_AudioSource.mute;
            return m_AudioSource.mute;
        }

        #endregion
    }
}
