// Stand-in for the phone app that embeds the Unity scene: the messages the scene sends it
// (GameInteraction) and the SDK functions it offers (SDKFunction). Messages are logged and the
// last one is kept; the app's own views are not rebuilt.
using UnityEngine;

public static class GameInteraction
{
    public static string LastMessage { get; private set; }

    static void Send(string message)
    {
        LastMessage = message;
        Debug.Log("[App] " + message);
    }

    public static void MsgStopAllAudio()
    {
        Send("StopAllAudio");
    }

    public static void MsgRemoveCWModelLoadingView()
    {
        Send("RemoveCWModelLoadingView");
    }

    public static void MsgActiveResetButton()
    {
        Send("ActiveResetButton");
    }

    public static void MsgPlayKnowledageVideo(string path)
    {
        Send("PlayKnowledageVideo " + path);
    }

    public static void MsgPlayKnowledageWebview(string url)
    {
        Send("PlayKnowledageWebview " + url);
    }
}

public class SDKFunction
{
    public int ButtonsAndModelsState { get; private set; }
    public bool IsGyroTrackingMode { get; private set; }

    public void DestroyLoadModelChilds()
    {
        foreach (Transform child in GameObject.Find("LoadModel").transform)
        {
            Object.Destroy(child.gameObject);
        }
    }

    public void ButtonsAndModelsShowControl(int state)
    {
        ButtonsAndModelsState = state;
    }

    public void SwitchToGyroTrackingMode()
    {
        IsGyroTrackingMode = true;
    }
}
