using UnityEngine;

/// <summary>
/// The app's shared objects. GameControl and NewCourseWareControl register themselves here.
/// </summary>
public static class GameGlobal
{
    public static GameControl m_gamecontrol;
    public static SDKFunction m_mxrsdkfunction = new SDKFunction();
    public static NewCourseWareControl m_NewCourseWareControl;
    public static string appPath = string.Empty;
    public static float markerRatio = 1.0f;
}
