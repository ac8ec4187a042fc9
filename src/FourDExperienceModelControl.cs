using UnityEngine;

/// <summary>
/// Keeps a 4D model at SetModelTransform.pos in front of the camera until
/// StopUpdateModelTransformPos; while islookTransformPos, its yaw is the camera's plus rot.y.
/// InitModelTransformRot places it there once more, then applies rot.
/// </summary>
public class FourDExperienceModelControl : MonoBehaviour
{
    public bool islookTransformPos = true;
    private bool m_IsUpdatePos = true;
    private SetModelTransform m_SetModelTransform;

    void Awake()
    {
        m_SetModelTransform = GetComponent<SetModelTransform>();
    }

    void Start()
    {
        UpdateModelTransformPos();
    }

    void Update()
    {
        if (m_IsUpdatePos)
        {
            UpdateModelTransformPos();
        }
    }

    void UpdateModelTransformPos()
    {
        Transform cam = Camera.main.transform;
        transform.position = cam.position + cam.rotation * m_SetModelTransform.pos;
        if (islookTransformPos)
        {
            transform.eulerAngles = new Vector3(0, cam.eulerAngles.y + m_SetModelTransform.rot.y, 0);
        }
    }

    public void StopUpdateModelTransformPos()
    {
        m_IsUpdatePos = false;
    }

    public void InitModelTransformRot()
    {
        UpdateModelTransformPos();
        transform.localEulerAngles = m_SetModelTransform.rot;
    }

    public void InitModelTransformRotAndScale()
    {
        transform.localScale = m_SetModelTransform.scale;
        InitModelTransformRot();
    }
}
