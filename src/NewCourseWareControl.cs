using UnityEngine;

public enum NewCourseWareModes
{
    TwoStageNode
}

/// <summary>
/// Places the course-ware model at the pose set on this component.
/// </summary>
public class NewCourseWareControl : MonoBehaviour
{
    public NewCourseWareModes courseWareMode;
    public Vector3 modelPosition = Vector3.zero;
    public Vector3 modelEulerAngles = Vector3.zero;
    public Vector3 modelScale = Vector3.one;

    void Awake()
    {
        GameGlobal.m_NewCourseWareControl = this;
    }

    public void Init_ModelTransform(GameObject obj)
    {
        obj.transform.localPosition = modelPosition;
        obj.transform.localEulerAngles = modelEulerAngles;
        obj.transform.localScale = modelScale;
    }
}
