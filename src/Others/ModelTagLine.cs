using UnityEngine;

namespace Others
{
    /// <summary>
    /// On the line prefab of a word tag: a line from this object to the text box, of which
    /// m_LineScale (0 to 1) is shown.
    /// </summary>
    public class ModelTagLine : MonoBehaviour
    {
        public float m_LineScale = 0;
        private Vector3 m_LineEnd;

        /// <summary>
        /// The line ends at the bottom edge of the text box; size is the box's size.
        /// </summary>
        public void DrawLine_New(Transform textTrans, Vector3 size)
        {
            LineRenderer line = GetComponent<LineRenderer>();
            line.useWorldSpace = false;
            line.positionCount = 2;
            m_LineEnd = transform.InverseTransformPoint(textTrans.position) - Vector3.up * size.y / 2;
            SetLineScale(m_LineScale);
        }

        public void SetLineScale(float scale)
        {
            m_LineScale = scale;
            GetComponent<LineRenderer>().SetPosition(1, m_LineEnd * scale);
        }
    }
}
