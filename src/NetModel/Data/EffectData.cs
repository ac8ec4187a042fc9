using System;
using UnityEngine;

namespace NetModel.Data
{
    /// <summary>
    /// One effect of an animation clip, played by BaseEffectPlayer.
    /// </summary>
    [Serializable]
    public class EffectData
    {
        public BaseEffData m_EffData;
    }

    [Serializable]
    public class BaseEffData
    {
        public GameObject m_EffectObj;
        [NonSerialized]
        public BaseEff m_Eff;

        /// <summary>
        /// Creates the effect under the actor, at its origin, and keeps its effect component.
        /// </summary>
        public void Init(Transform actorTrans)
        {
            GameObject effObj = UnityEngine.Object.Instantiate(m_EffectObj);
            effObj.transform.SetParent(actorTrans);
            effObj.transform.localPosition = Vector3.zero;
            effObj.transform.localEulerAngles = Vector3.zero;
            m_Eff = effObj.AddComponent<BaseEff>();
        }
    }

    /// <summary>
    /// Plays and stops the particle systems of an effect object.
    /// </summary>
    public class BaseEff : MonoBehaviour
    {
        public void PlayEff()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Play();
            }
        }

        public void StopEff()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.Stop();
            }
        }
    }
}
