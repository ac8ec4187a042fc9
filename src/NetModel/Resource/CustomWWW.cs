using UnityEngine;

namespace NetModel.Resource
{
    /// <summary>
    /// A download that GameManager yields on and then disposes.
    /// </summary>
    public class CustomWWW
    {
        public WWW www;

        public CustomWWW(string url)
        {
            www = new WWW(url);
        }

        public void Dispose()
        {
            www.Dispose();
        }
    }
}
