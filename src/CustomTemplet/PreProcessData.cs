using UnityEngine;

namespace CustomTemplet
{
    /// <summary>
    /// What the template asks to prepare before the actor enters: its born effect.
    /// </summary>
    public class PreProcessData
    {
        public class BornEffData
        {
            public string effName;
            private BornEffect m_BornEffect;

            public void SetBornEffect(BornEffect bornEffect)
            {
                m_BornEffect = bornEffect;
            }

            public BornEffect GetBornEffect()
            {
                return m_BornEffect;
            }
        }

        public BornEffData bornEffData = new BornEffData();

        /// <summary>
        /// The data of the template that was read last.
        /// </summary>
        public static PreProcessData GetPreProcessData()
        {
            PreProcessData data = new PreProcessData();
            data.bornEffData.effName = CustomData.s_LastLoaded.bornEffName;
            return data;
        }
    }
}
