/*
 * Wraps an AVPro MediaPlayer, found by object name at Start, with simple open, play, stop and show
 * calls.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
public class MoviePlayTrackControl : MonoBehaviour
{
    MoviePlayer.Movie customMovie;
    MoviePlayer m_MoviePlayer;

    public RenderHeads.Media.AVProVideo.MediaPlayer m_MediaPlayer;

    public float rat = 1.0f;
    // Use this for initialization
    void Start()
    {
        // If no object has that name, m_MediaPlayer keeps whatever was assigned in the Inspector.
        GameObject go = GameObject.Find("AVPro Video Media Player");
        if (go != null)
            m_MediaPlayer = go.GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
        else
            Debug.Log("===kkkk===");
    }

    // Update is called once per frame  
    void Update()
    {
    }


    /// <summary>
    /// Unlike the other calls, this one has no null check, so a player must be set before it runs.
    /// </summary>
    public void SetMoviesPath(string videoPath)
    {
        Debug.Log("===videoPath===" + videoPath);

        bool canOpenVideo = m_MediaPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, videoPath, true);
        Debug.Log("===canOpenVideo===" + canOpenVideo);

        // Only a successful open rewinds and plays; otherwise the call just logs the result and
        // returns.
        if (canOpenVideo)
        {
            m_MediaPlayer.Rewind(false);

            m_MediaPlayer.Play();
        }
    }

    public void startPlayMoive()
    {
        if (m_MediaPlayer == null)
        {
            return;
        }
        Debug.Log("===startPlayMoive===");
        m_MediaPlayer.Play();
    }
    public void play()
    {

        if (m_MediaPlayer != null)
        {
            m_MediaPlayer.Play();
        }
    }

    public void pause()
    {
    }

    public void LoopMovie(bool bl)
    {
    }

    public void stop()
    {
        if (m_MediaPlayer != null)
        {
            m_MediaPlayer.Stop();
        }
    }

    public void openVideoPlane()
    {
        // Invoke looks the method up by its string name, so renaming iPlayMovie silently breaks
        // this; the mesh renderer turns on 0.1 s later.
        Invoke("iPlayMovie", 0.1f);
    }

    public void iPlayMovie()
    {
        GetComponent<MeshRenderer>().enabled = true;
    }

    public void resetMovie()
    {

    }

}
