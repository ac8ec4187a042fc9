/*
 * Forwards UI calls to the NormalGameController on the same object: showing the model, running one
 * operation of the current level, and switching levels.
 */
using UnityEngine;
using Game.Control;

public class GameShowModel : MonoBehaviour 
{
    private NormalGameController norgame;
	// Use this for initialization
	void Start () 
    {
        Debug.Log("====Start====");
        norgame = GetComponent<NormalGameController>();

	}

    public void ShowModel()
    {
        GameGlobal.m_gamecontrol.Gameshowmodel();
    }

    public void ButtonClickEvent(int index)
    {
        Debug.Log("====ButtonClickEvent====");
        // Start must have run first, and index picks an operation within the level at
        // norgame.levelindex.
        StartCoroutine(norgame.DoOneOperation(norgame.Levels[norgame.levelindex].Operations[index]));
    }

    public void ChangeLevel(int levelindex)
    {
        norgame.levelindex = levelindex;
        norgame.MessageBegin();
    }
}
