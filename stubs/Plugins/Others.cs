// Stand-ins for the other plug-ins and devices: the camera-path animator, DOTween's namespace,
// the 2D animation player, the mirror renderer, the gyroscope, touch gestures and image tracking.
// Each keeps the state that its callers set; nothing is drawn, moved or sensed.
using System.Collections;
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
    public float pathSpeed = 1;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }

    public void Pause()
    {
        isPlaying = false;
    }

    public void Stop()
    {
        isPlaying = false;
    }
}

namespace DG.Tweening
{
    public static class DOTween
    {
    }
}

namespace TELLALORSpine
{
    public class TwoDimensionPlayer : MonoBehaviour
    {
        public Vector2 markerSize = new Vector2(1, 1);
        public string LoadedPath { get; private set; }
        public bool IsPlaying { get; private set; }

        public IEnumerator LoadTwoDimensions(string path)
        {
            yield return null;
            LoadedPath = path;
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}

public class Mirror : MonoBehaviour
{
}

public class GyroGameUpdate : MonoBehaviour
{
    public bool gyroBool;
}

public class GestureControlForARGyro : MonoBehaviour
{
    public int GestureMode { get; private set; }

    public void switchGestureMode(int mode)
    {
        GestureMode = mode;
    }
}

public class TrackerManager
{
    public static float markerScaleX = 1;
    public static float markerScaleZ = 1;
    public bool RunFrameTrack;
}

public static class Globals
{
    public static TrackerManager TrackMgr = new TrackerManager();
}
