/*
 * Keeps this object turned with the main camera, which is cached in Awake. It adds a fixed offset
 * rotation, worked out once in Awake from the axis and facing settings, and drops roll each frame.
 */
using UnityEngine;

namespace Common
{
    public class LookToCam : MonoBehaviour
    {
        private Transform m_CamTrans;

        private Quaternion m_dir;

        // 法线向量，朝向
        private Vector3 m_Normal = Vector3.up;

        [SerializeField]
        private DirType m_DirType = DirType.FORWARD;
        [SerializeField]
        private Axis m_Axis = Axis.Y;

        void Awake()
        {
            m_CamTrans = Camera.main.transform;
            switch (m_Axis)
            {
                case Axis.Y: m_dir = Quaternion.FromToRotation(Vector3.up, m_Normal); break;
                case Axis.Z: m_dir = Quaternion.FromToRotation(Vector3.back, m_Normal); break;
                default: break;
            }

            // FORWARD adds a half turn about Y. With axis Y the offset goes from identity to (0,
            // 180, 0), so a camera at (10, 30, 0) yields (350, 210, 0), facing back toward it.
            if (m_DirType == DirType.FORWARD)
            {
                Vector3 e = m_dir.eulerAngles;
                e.x *= -1;
                e.y += 180;
                e.z *= -1;
                m_dir.eulerAngles = e;
            }
        }

        void Update()
        {
            Quaternion ro = m_CamTrans.rotation * m_dir;

            Vector3 v = ro.eulerAngles;
            v.z = 0;
            this.transform.localEulerAngles = v;
        }

        enum DirType { FORWARD, BACKWARD }
        enum Axis { Y, Z }
    }
}
