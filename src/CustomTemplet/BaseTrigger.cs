/*
 * A tappable hotspot: after a delay it turns on its collider and flash marker, and a tap runs the
 * stored click action.
 */
using System.Collections;
using UnityEngine;

namespace CustomTemplet
{
    public class BaseTrigger : Trigger_Base
    {
        public override void Open(float overTime=0)
        {
            // Waits m_OpenTime minus overTime, floored at zero. With 3 and 1 it waits 2 s, and
            // with 3 and 5 it opens at once. It is started by name so that Close's
            // StopCoroutine("OnOpen") can cancel it.
            StartCoroutine("OnOpen", Mathf.Clamp(m_OpenTime - overTime, 0, float.PositiveInfinity));
        }
        IEnumerator OnOpen(float time)
        {
            yield return new WaitForSeconds(time);
            m_Collider.enabled = true;
			m_FlashPoint.SetActive (true);
        }
        public override void Close()
        {
            StopCoroutine("OnOpen");
            m_Collider.enabled = false;
			m_FlashPoint.SetActive (false);
        }
        protected void OnMouseUpAsButton()
        {
			Debug.Log("Get Click" + this.gameObject.name);
            if (m_ClickEvent != null)
            { 
                m_ClickEvent(); 
            }
        }
    }
}
