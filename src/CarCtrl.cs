/*
 * Works out where the camera should stop in front of a chosen non-car model, and snaps the camera
 * onto that point once something else brings it within defaultjudgeDis. SetModelSystem computes
 * the point and arms the check. Update tests the distance each frame and disarms the check after
 * the snap. PauseLastCarAnim pauses the previously recorded car when the control reports a
 * different one.
 */
using UnityEngine;

public class CarCtrl : MonoBehaviour {

	public GameObject lastCar;
	public MagicModelSystemControl m_MagicModelSystemControl;
	public Transform mainCam;
	private MagicModelSystem currentMagicModelSys;
	public float defaultjudgeDis = 0.2f;
	private bool isCanJudgeDis = false;
	private Vector3 moveToPos;

	// Use this for initialization
	void Start () 
	{
		if (m_MagicModelSystemControl == null) 
		{
			m_MagicModelSystemControl = GetComponent<MagicModelSystemControl> ();
		}
		mainCam = GameObject.Find ("Main Camera").transform;
	}

	public void PauseLastCarAnim()
	{
		// The pause and the update happen only when the control's LastCar is a different object
		// from the stored one.
		if (!lastCar.Equals (m_MagicModelSystemControl.LastCar)) 
		{
			if (lastCar.GetComponent<MagicModelSystem> ()) 
			{
				lastCar.GetComponent<MagicModelSystem> ().PauseMove ();
			}
			lastCar = m_MagicModelSystemControl.LastCar;
		}
	}

	public void SetModelSystem(GameObject chooseGM)
	{
		if (!chooseGM.GetComponent<MagicModelSystem> ().AnimalSystem.IsCar) 
		{
			currentMagicModelSys = chooseGM.GetComponent<MagicModelSystem> ();
			isCanJudgeDis = true;

			float realR = currentMagicModelSys.RotateAroundSystem.Radius;
			// GlassRadius replaces Radius only when the SonCamera camera is disabled and
			// GlassRadius is non-zero.
			if(!GameObject.Find ("Main Camera").transform.FindChild ("SonCamera").GetComponent<Camera> ().enabled)
			{
				if(currentMagicModelSys.RotateAroundSystem.GlassRadius!=0)
				{
					realR = currentMagicModelSys.RotateAroundSystem.GlassRadius;
				}
			}

			Vector2 end2DPos = new Vector2(currentMagicModelSys.PathSystem.CameraTrackObj.transform.position.x,currentMagicModelSys.PathSystem.CameraTrackObj.transform.position.z);
			float judgeD = Vector2.Distance(new Vector2(mainCam.transform.position.x,mainCam.transform.position.z),end2DPos);
			if(realR!=0)
			{
				// This is the point on the camera-to-track line in the XZ plane that stops realR
				// short of the track point. With the camera at x 0, the track at x 10 and realR 2,
				// judgeD is 10 and realEndX is 0 + 0.8 * 10 = 8.
				float realEndX = mainCam.transform.position.x + (1-realR/judgeD)*(currentMagicModelSys.PathSystem.CameraTrackObj.transform.position.x - mainCam.transform.position.x);
				float realEndZ = mainCam.transform.position.z + (1-realR/judgeD)*(currentMagicModelSys.PathSystem.CameraTrackObj.transform.position.z - mainCam.transform.position.z);
				float realEndY = currentMagicModelSys.PathSystem.CameraTrackObj.transform.position.y;
				moveToPos = new Vector3(realEndX,realEndY,realEndZ);
			}
			else
			{
				moveToPos = currentMagicModelSys.PathSystem.CameraTrackObj.transform.position;
			}
		} 
		else 
		{
			isCanJudgeDis = false;
		}
	}

	void Update()
	{
		if (isCanJudgeDis) 
		{
			float nowDis = Vector3.Distance (mainCam.transform.position, moveToPos);
			if (nowDis <= defaultjudgeDis) 
			{
				mainCam.transform.position = moveToPos;
				isCanJudgeDis = false;
			}
		}
	}
}
