// Stand-in for the video plug-ins: AVPro Video's MediaPlayer (opens a file or a URL and keeps
// its play state; nothing is decoded or shown) and MoviePlayer, which is only declared.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL
        }

        public string OpenedPath { get; private set; }
        public bool IsPlaying { get; private set; }
        public float CurrentTime { get; private set; }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            if (!File.Exists(path) && !path.Contains("://"))
            {
                return false;
            }
            OpenedPath = path;
            IsPlaying = autoPlay;
            return true;
        }

        public void Rewind(bool pause)
        {
            CurrentTime = 0;
            IsPlaying &= !pause;
        }

        public void Play()
        {
            IsPlaying = OpenedPath != null;
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        void Update()
        {
            if (IsPlaying)
            {
                CurrentTime += Time.deltaTime;
            }
        }
    }
}

public class MoviePlayer : MonoBehaviour
{
    public class Movie
    {
    }
}
