/*
 * Keeps effects grouped by animation clip name and starts or stops them by clip name and index.
 * InitEffect is a coroutine that registers a clip's list and initialises each effect on the
 * actor's transform, one frame per effect. Play and Stop check the key and index and hand the
 * entry to the virtual OnPlay and OnStop, while Reset stops every registered effect.
 */
using System;
using UnityEngine;
using System.Collections;
using NetModel.Data;
using System.Collections.Generic;

namespace NetModel.Player
{
    public class BaseEffectPlayer : MonoBehaviour
    {

        protected Dictionary<string, List<EffectData>> m_EffectDatasDic = new Dictionary<string, List<EffectData>>();


        #region 初始化操作
        /// <summary>  
        /// 根据不同动画名 ，对应不同的特效列表  
        /// </summary>    
        public IEnumerator InitEffect(string animClipName, List<EffectData> effDatas, Transform actorTrans)
        {
            // A clip registered twice is logged and the coroutine ends, so the first list stays.
            if (m_EffectDatasDic.ContainsKey(animClipName))
            {
                Debug.LogError("该动画数据已存在： " + animClipName);
                yield break;
            }

            // A null list waits one frame and registers nothing, so later Play or Stop calls for
            // that clip log a missing-animation error.
            if (effDatas == null)
            {
                yield return null;
            }
            else
            {
                m_EffectDatasDic.Add(animClipName, effDatas);

                for (int i = 0; i < effDatas.Count; i++)
                {
                    //初始化模型
                    effDatas[i].m_EffData.Init(actorTrans);
                    // Yielding the effect object pauses one frame between effects, spreading the
                    // setup over frames.
                    yield return effDatas[i].m_EffData.m_Eff;
                }
            }
        }

        #endregion

        #region 播放或停止
        public virtual void Play(string key, int index)
        {
            List<EffectData> datas = null;

            if (m_EffectDatasDic.TryGetValue(key, out datas))
            {
                // An index outside the list is logged and nothing plays.
                if (index >= 0 && index < datas.Count)
                {
                    OnPlay(datas[index]);
                }
                else
                {
                    Debug.LogError(string.Format("播放特效ID越界： 动画名{0}___________id：{1}", key, index));
                }
            }
            else
            {
                Debug.LogError("动画未使用或者动画不存在： " + key);
            }
        }

        protected virtual void OnPlay(EffectData effData)
        {
            effData.m_EffData.m_Eff.PlayEff();
        }



        public void Stop(string key, int index)
        {
            List<EffectData> datas = null;

            if (m_EffectDatasDic.TryGetValue(key, out datas))
            {
                if (index >= 0 && index < datas.Count)
                {
                    OnStop(datas[index]);
                }
                else
                {
                    Debug.LogError(string.Format("停止特效ID越界： 动画名{0}___________id： {1}", key, index));
                }
            }
            else
            {
                Debug.LogError("动画未使用或者动画不存在： " + key);
            }
        }

        protected virtual void OnStop(EffectData effData)
        {
            effData.m_EffData.m_Eff.StopEff();
        }

        #endregion

        #region 停止整体操作
        /// <summary>  
        /// 停止并重置  
        /// 平滑关闭所有特效（ 不管是否在使用中 ）  
        /// </summary>  
        public virtual void Reset()
        {
            // Stops are issued even for effects that are not playing.
            foreach (var item in m_EffectDatasDic)
            {
                List<EffectData> effDatas = item.Value;
                for (int i = 0; i < effDatas.Count; i++)
                {

                    BaseEffData effData = effDatas[i].m_EffData;
                    effData.m_Eff.StopEff();
                }
            }
        }

        #endregion

        void Update()
        {
            this.OnUpdate(Time.deltaTime);
        }

        /// <summary>
        /// Empty per-frame hook that Update calls with the frame time, for subclasses to override.
        /// </summary>
        protected virtual void OnUpdate(float delta)
        {

        }
    }
}
