/*
 * A scene-wide helper that loads an audio clip from the book's folder, then builds, scales and
 * plays a two-dimensional animation under the LoadModel object. Awake sets the static Instance and
 * adds the AudioSource that the audio methods use. The path properties must be set before
 * LoadAudio and StartPlaySpineAnimation are run as coroutines. Both reuse what they loaded earlier
 * until ClearAll destroys the animation object and drops the clip.
 */
using UnityEngine;
using System.Collections;
using TELLALORSpine;

public class SpineAnimationHelper : MonoBehaviour {

	/// <summary>
	/// Holds whichever instance ran Awake last, and is null before that.
	/// </summary>
	private static SpineAnimationHelper _instance;

	public static SpineAnimationHelper Instance
	{
		get{ return _instance;}
	}

	private AudioClip m_AudioClip = null;
	private AudioSource m_AudioSource = null;

	[HideInInspector]
	public GameObject m_SpineAnimationPrefab = null;
	[HideInInspector]
	public GameObject m_SpineAnimationGameObject = null;

	private Vector3 originalE;//用来保存原始的欧拉角
	/// <summary>
	/// Constant factor in the scale formula of StartPlaySpineAnimation.
	/// </summary>
	private float normalRatio = 5.8f;

	public string SpineAnimationPath {
		get;
		set;
	}

	public string SpineAnimationName {
		get;
		set;
	}

	public string SpineAnimationAudioPath 
	{
		get;
		set;
	}

	void Awake()
	{
		_instance = this;
		m_AudioSource = this.gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;
		m_AudioSource.loop = false;
	}

	public void ClearAll()
	{
		SpineAnimationPath = string.Empty;
		SpineAnimationName = string.Empty;
		SpineAnimationAudioPath = string.Empty;
		// With the clip null, the next LoadAudio reads the file again instead of skipping.
		m_AudioClip = null;
		m_AudioSource.clip = null;

		if (m_SpineAnimationGameObject != null) 
		{
			Object.Destroy (m_SpineAnimationGameObject);	
			// Destroy is deferred, so the field is cleared at once. This makes the next
			// StartPlaySpineAnimation build a fresh object.
			m_SpineAnimationGameObject = null;
		}
		
	}

	public IEnumerator LoadAudio()
	{
		// Skips loading when a clip is already held or no audio path is set, so repeated calls
		// reuse one clip.
		if (m_AudioClip == null && !string.IsNullOrEmpty (SpineAnimationAudioPath)) 
		{
			// No separator is inserted between the app path, book name and audio path, so each
			// part must carry its own slashes.
			string tempPath = "file://" + GameGlobal.appPath + GameGlobal.m_gamecontrol.setBookName + SpineAnimationAudioPath;
			Debug.Log("==tempPath=="+tempPath);
			WWW w = new WWW (tempPath);
			// Suspends the coroutine until the download finishes.
			yield return w;
			Debug.Log("==go on==");
			m_AudioClip = w.audioClip;
			m_AudioSource.clip = m_AudioClip;
			w = null;
			System.GC.Collect ();
		}
	}

	public void PlaySpineAnimationAudio()
	{
		Debug.Log ("PlaySpineAnimationAudio");
		// Does nothing until LoadAudio has produced a clip.
		if (m_AudioSource != null && m_AudioClip != null) 
		{
			Debug.Log ("PlaySpineAnimationAudio 222==="+m_AudioClip.name);
			m_AudioSource.Play ();
		}
	}

	public void StopSpineAnimaionAudio()
	{
		if (m_AudioSource != null) 
		{
			m_AudioSource.Stop ();
		}
	}

    public   IEnumerator StartPlaySpineAnimation()
    {
        GameInteraction.MsgStopAllAudio();
        GameObject loadModel = GameObject.Find("LoadModel");
        loadModel.transform.localEulerAngles = new Vector3(0, 90, 0);
        Debug.Log("=== loadModel.transform.localEulerAngles ===");

        // Any custom book model under LoadModel is removed and its button id is cleared before the
        // animation takes its place.
        if (GameGlobal.m_gamecontrol.customBookModelGameObject != null)
        {
            GameGlobal.m_mxrsdkfunction.DestroyLoadModelChilds();
            GameGlobal.m_gamecontrol.modelButtonId = string.Empty;
            Debug.Log("==modelButtonId==" + GameGlobal.m_gamecontrol.modelButtonId);
        }

        // Waits one frame so the deferred destroys above are done before the new object is added.
        yield return 1;

        // The object is built and sized only once. Later calls just update the buttons-and-models
        // display and replay it.
        if (m_SpineAnimationGameObject == null)
        {
            Debug.Log("1111");
            m_SpineAnimationPrefab = Resources.Load("Spine/Prefabs/SpineAniPrefab") as GameObject;
            m_SpineAnimationGameObject = Instantiate(m_SpineAnimationPrefab);
            TwoDimensionPlayer twoDimensionPlayer = m_SpineAnimationGameObject.GetComponent<TwoDimensionPlayer>();

            if (loadModel != null)
            {
                m_SpineAnimationGameObject.transform.parent = loadModel.transform;
                m_SpineAnimationGameObject.transform.localEulerAngles = new Vector3(90, 0, 180);
                m_SpineAnimationGameObject.transform.localPosition = new Vector3(0, 0, 0);
                GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(1);

                string path = SpineAnimationPath;
				Debug.Log("++++++++path+========"+path);
                    // Waits for the player's own loading coroutine to finish before scaling and
                    // playing.
                    yield return StartCoroutine(twoDimensionPlayer.LoadTwoDimensions(path));

                Debug.Log("path====" + path);
                Debug.Log("==TrackerManager.markerScaleX=="+TrackerManager.markerScaleX);
                Debug.Log("==TrackerManager.markerScaleZ=="+TrackerManager.markerScaleZ);
                float ratio = 0;
                float ratio2 = 0;
                // Pairs the smaller marker scale axis with the matching player marker size: x with
                // markerSize.x, otherwise z with markerSize.y.
                if (TrackerManager.markerScaleX <= TrackerManager.markerScaleZ)
                {
                    ratio = TrackerManager.markerScaleX;
					ratio2 = twoDimensionPlayer.markerSize.x;
					Debug.Log("==ratio=="+ratio);
					Debug.Log("==ratio2=="+ratio2);

                }
                else
                {
                    ratio = TrackerManager.markerScaleZ;
					ratio2 = twoDimensionPlayer.markerSize.y;
					Debug.Log("==ratio=="+ratio);
					Debug.Log("==ratio2=="+ratio2);

                }

                Debug.Log("==zzzz==");
                Debug.Log("==twoDimensionPlayer.markerSize=="+twoDimensionPlayer.markerSize);
                // The x and y scale is ratio * 5.8 * markerRatio / ratio2, and z is 0. For
                // example, ratio 1, markerRatio 1 and ratio2 5.8 give a scale of 1.
                m_SpineAnimationGameObject.GetComponent<RectTransform>().localScale = new Vector3(ratio, ratio, 0) * normalRatio * GameGlobal.markerRatio / ratio2;

                Transform[] subTrans = m_SpineAnimationGameObject.GetComponentsInChildren<Transform>();
                foreach (Transform tran in subTrans)
                {
                    Debug.Log("===遍历当前物体及其所有子物体zzzzzzzzzzzzzzzz333==="+tran.gameObject.name);
                    // Moves every active part, the root included, to the Default layer, whatever
                    // layers the prefab used.
                    tran.gameObject.layer = LayerMask.NameToLayer("Default");

                }
                twoDimensionPlayer.Play();
                Debug.Log("==sizeDelta==" + twoDimensionPlayer.GetComponent<RectTransform>().sizeDelta);
                Debug.Log("==localScale==" + m_SpineAnimationGameObject.GetComponent<RectTransform>().localScale);
                Debug.Log("==localEulerAngles==" + twoDimensionPlayer.GetComponent<RectTransform>().localEulerAngles);
                Debug.Log("finished====");
            }
        }
        else 
        {
            Debug.Log("2222");
            GameGlobal.m_mxrsdkfunction.ButtonsAndModelsShowControl(1);
            // Replays the existing object without reloading or rescaling it.
            TwoDimensionPlayer twoDimensionPlayer = m_SpineAnimationGameObject.GetComponent<TwoDimensionPlayer>();
            twoDimensionPlayer.Play();
            

        }
    }

	public void Stop()
	{
		// Stops playback but keeps the object. Only ClearAll destroys it.
		if (m_SpineAnimationGameObject != null) 
		{
			var twoDimensions = m_SpineAnimationGameObject.GetComponent<TwoDimensionPlayer> ();
			twoDimensions.Stop ();	
		}
	}

}
