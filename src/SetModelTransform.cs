using UnityEngine;

/// <summary>
/// The pose of a 4D model: position relative to the camera, rotation and scale.
/// </summary>
public class SetModelTransform : MonoBehaviour
{
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 scale = Vector3.one;
    public bool setIsSupportGyro;
}
