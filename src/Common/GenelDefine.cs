/*
 * Shared file names, folder names and object-name patterns that the template loader joins into
 * paths or uses to find objects by name; the patterns holding {0} and {1} are filled in with
 * string.Format.
 */
using UnityEngine;

namespace Common
{
    public static class GenelDefine 
    {
        public static readonly string s_DataName_Custom = "CustomData.nml";//模板数据名
        public static readonly string s_CustomDubbingPath = "Audio";//模板语音路径
        public static readonly string s_CustomImagePath = "UIImage";//模板图片路径
        public static readonly string s_CustomVideoPath = "Video";//模板视频路径

        public static readonly string DataName_Joystick = "Joystick.nml";//体感数据名
        public static readonly string s_JoyStickDubbingPath = "Dubbings";//体感语音路径
        public static readonly string s_JoyStickImagePath = "Images";//体感图片路径

        /// <summary>
        /// Holds the same value as s_DataName_Custom. The loader in GameManager builds its template
        /// path from s_DataName_Custom.
        /// </summary>
        public static readonly string DataName_Custom = "CustomData.nml";//自定义互动数据名
        public static readonly string ArtResPath_Interaction = "InteractionRes"; //传入的互动资源相对路径

        /// <summary>
        /// The name of the born-effect bundle.
        /// </summary>
        public static readonly string BornEffectName = "BornEffect_Android.unity3d";//出生特效名

        public static readonly string m_WordCtrlName = "Text_Ctrl";//提示文字控制物体名字
        public static readonly string m_WordName = "Text_{0}";//提示文字物体名字

        public static readonly string m_BtnPointName = "btnpoint_{0}";//按钮对应的点位名字
        /// <summary>
        /// Takes two arguments, so string.Format(m_ImgPointName, 2, 0) gives "uiimgpoint_2_0".
        /// </summary>
        public static readonly string m_ImgPointName = "uiimgpoint_{0}_{1}";//互动图片对应的点位名字
    }
}
