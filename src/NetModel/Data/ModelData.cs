using System;
using System.Collections.Generic;
using UnityEngine;

namespace NetModel.Data
{
    /// <summary>
    /// Paths, under the model, of its ground objects.
    /// </summary>
    [Serializable]
    public class ModelGroundData
    {
        public string[] m_ModelGroundObjs;
    }

    /// <summary>
    /// Paths, under the model, of its mirror objects.
    /// </summary>
    [Serializable]
    public class ModelMirrorData
    {
        public string[] m_ModelMirrorObjs;
    }

    /// <summary>
    /// What belongs to one animation clip: its word tags, sounds and effects.
    /// </summary>
    [Serializable]
    public class BaseAnimClipInfoData
    {
        public string animClipName;
        public List<WordTag> wordTags = new List<WordTag>();
        public List<AudioClipData> audioClipDatas = new List<AudioClipData>();
        public List<EffectData> effectDatas = new List<EffectData>();
    }

    /// <summary>
    /// A floating text tag: its text, the model child it hangs on and the child its line starts at.
    /// </summary>
    [Serializable]
    public class WordTag
    {
        public enum LanguageType
        {
            Chinese
        }

        public string textTarget;
        public string lineTarget;
        public string textString;
        private Transform m_LineTrans;
        private Transform m_TextTrans;

        public void SetTrans(Transform lineTrans, Transform textTrans)
        {
            m_LineTrans = lineTrans;
            m_TextTrans = textTrans;
        }

        public Transform GetTextTrans()
        {
            return m_TextTrans;
        }

        public Transform GetLineTrans()
        {
            return m_LineTrans;
        }
    }

    /// <summary>
    /// The model package: the model, its animator controller, grounds, mirrors, the data of each
    /// clip and the prefabs of the word tags.
    /// </summary>
    public class Data_Nml : ScriptableObject
    {
        public GameObject m_ModelPrefab;
        public RuntimeAnimatorController m_AnimatorController;
        public ModelGroundData m_ModelGroundData = new ModelGroundData();
        public ModelMirrorData m_ModelMirrorData = new ModelMirrorData();
        public List<BaseAnimClipInfoData> animClipInfoDatas = new List<BaseAnimClipInfoData>();
        public GameObject m_LinePrefab;
        public GameObject m_TextPrefab;
    }

    public static class DataExtensions
    {
        /// <summary>
        /// The number of characters.
        /// </summary>
        public static int GetStringLength(this string str)
        {
            return str.Length;
        }

        public static bool IsArrayEmpty<T>(this T[] array)
        {
            return array == null || array.Length == 0;
        }
    }
}
