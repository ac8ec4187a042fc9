using UnityEngine;
using UnityEngine.Events;

namespace CustomTemplet
{
    /// <summary>
    /// A hotspot: a collider to tap and its first child as the flash point that shows it is open.
    /// </summary>
    public abstract class Trigger_Base : MonoBehaviour
    {
        protected float m_OpenTime;
        protected Collider m_Collider;
        protected GameObject m_FlashPoint;
        protected UnityAction m_ClickEvent;

        /// <summary>
        /// Puts the hotspot under parent at localPos and localScale; it starts closed.
        /// </summary>
        public void Init(float openTime, Vector3 localPos, Vector3 localScale, Transform parent)
        {
            m_OpenTime = openTime;
            transform.SetParent(parent);
            transform.localPosition = localPos;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = localScale;
            m_Collider = GetComponent<Collider>();
            m_FlashPoint = transform.GetChild(0).gameObject;
            Close();
        }

        public void AddAction(UnityAction action)
        {
            m_ClickEvent += action;
        }

        public abstract void Open(float overTime = 0);

        public abstract void Close();
    }
}
