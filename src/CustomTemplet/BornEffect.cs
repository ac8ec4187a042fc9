using UnityEngine;

namespace CustomTemplet
{
    /// <summary>
    /// The main asset of a born-effect bundle: the effect, the actor's entrance clip and their
    /// timing in seconds.
    /// </summary>
    public class BornEffect : ScriptableObject
    {
        public GameObject m_EffectObj;
        public AnimationClip m_ActorAnim;
        public float m_ActorAnimDelyTime;
        public float m_SoundDelyTime;
        public float bornTime;
    }
}
