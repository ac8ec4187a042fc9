using UnityEngine;

/// <summary>
/// The open book and its model.
/// </summary>
public class GameControl : MonoBehaviour
{
    public string setBookName = string.Empty;
    public GameObject customBookModelGameObject;
    public string modelButtonId = string.Empty;

    void Awake()
    {
        GameGlobal.m_gamecontrol = this;
    }

    public void Gameshowmodel()
    {
        customBookModelGameObject.SetActive(true);
    }
}
