using UnityEngine;

/// <summary>
/// Settings of one magic model, read and changed by the scene scripts: its event animation, its
/// orbit around the camera target, its collider triggers, its camera path and whether it is a car.
/// </summary>
public class MagicModelSystem : MonoBehaviour {

	[System.Serializable]
	public class AnimationData
	{
		public string EventAniName;
	}

	[System.Serializable]
	public class RotateAroundData
	{
		public float RotateAroundTime;
		public float Radius;
		public float RotateAroundCirle;
		public float GlassRadius;
	}

	[System.Serializable]
	public class TimeDelayEventData
	{
		public bool IsTriggerOnCollider;
	}

	[System.Serializable]
	public class PathData
	{
		public CameraPathBezierAnimator Path;
		public GameObject CameraTrackObj;
	}

	[System.Serializable]
	public class AnimalData
	{
		public bool IsCar;
	}

	public AnimationData AnimationSystem = new AnimationData();
	public RotateAroundData RotateAroundSystem = new RotateAroundData();
	public TimeDelayEventData[] TimeDelayEventSystem;
	public PathData PathSystem = new PathData();
	public AnimalData AnimalSystem = new AnimalData();

	public void PauseMove()
	{
		PathSystem.Path.Pause ();
	}
}
