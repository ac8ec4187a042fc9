using UnityEngine;

namespace CustomTemplet
{
    /// <summary>
    /// The actor's image player: hands images to the UIImageManager.
    /// </summary>
    public class CustomUIImgPlayer : MonoBehaviour
    {
        private UIImageManager m_ImageManager;

        public void Init(UIImageManager imageManager)
        {
            m_ImageManager = imageManager;
        }

        public void Play(Texture2D image)
        {
            m_ImageManager.ShowImage(image);
        }
    }
}
