using System;
using UnityEngine;

namespace NetModel.Data
{
    /// <summary>
    /// One sound of an animation clip, played by BaseAudioPlayer.
    /// </summary>
    [Serializable]
    public class AudioClipData
    {
        public AudioClip m_Clip;
    }
}
