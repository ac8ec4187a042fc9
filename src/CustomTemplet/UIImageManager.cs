using UnityEngine;
using UnityEngine.UI;

namespace CustomTemplet
{
    /// <summary>
    /// Shows an interaction image on its RawImage.
    /// </summary>
    public class UIImageManager : MonoBehaviour
    {
        private RawImage m_RawImage;

        public void Init()
        {
            m_RawImage = GetComponentInChildren<RawImage>();
        }

        public void ShowImage(Texture image)
        {
            m_RawImage.texture = image;
        }
    }
}
