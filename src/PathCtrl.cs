/*
 * Holds the path TriggerChange switches a model onto, and whether to start that path.
 */
using UnityEngine;

public class PathCtrl : MonoBehaviour {

	public CameraPathBezierAnimator nowPath;
	public bool isNeedPlay = true;
}
