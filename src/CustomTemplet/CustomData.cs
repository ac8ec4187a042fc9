/*
 * Reads the custom template from JSON with System.Text.Json into a CustomData that names the born
 * effect and lists the hotspots, each with its interaction items in order. Public fields are read
 * because IncludeFields is on, enums are read by name, and each item's class is chosen by its
 * "type" property. Every parse is also stored as the last loaded template, which PreProcessData
 * reads later. The clips and images for the items are private fields, so the JSON never fills
 * them; they are attached afterwards through their setters.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace CustomTemplet
{
    /// <summary>
    /// The custom template (CustomData.nml): its born effect and its hotspots.
    /// </summary>
    public class CustomData
    {
        public string bornEffName;
        public List<AnimInteraction> animInteractions = new List<AnimInteraction>();

        /// <summary>
        /// Without IncludeFields the deserializer would skip every member here, since all of them
        /// are fields and not properties.
        /// </summary>
        private static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        /// <summary>
        /// The template read last; PreProcessData takes its born effect.
        /// </summary>
        internal static CustomData s_LastLoaded;

        public static CustomData Json2CustomData(string json)
        {
            // Each call overwrites s_LastLoaded. A JSON null literal stores null and returns null.
            s_LastLoaded = JsonSerializer.Deserialize<CustomData>(json, s_JsonOptions);
            return s_LastLoaded;
        }
    }

    public enum InteractionType
    {
        Normal,
        Sub
    }

    public class CustomVector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3 GetVector()
        {
            return new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// One hotspot: when it opens, where it stands, and the items that a click plays.
    /// </summary>
    public class AnimInteraction
    {
        public InteractionType interactionType;
        public double openTime;
        public CustomVector3 triggerPos = new CustomVector3();
        /// <summary>
        /// The defaults give a hotspot at the origin with unit scale. A triggerScale object in the
        /// JSON replaces this one whole, so any axis it leaves out reads 0.
        /// </summary>
        public CustomVector3 triggerScale = new CustomVector3 { x = 1, y = 1, z = 1 };
        public string parentPath;
        public List<BaseInteractionData> interactionDatas = new List<BaseInteractionData>();

        /// <summary>
        /// The actor's child at parentPath, else the actor.
        /// </summary>
        public Transform GetParent(Transform actor)
        {
            // Find takes a slash-separated path below the actor. An empty path, or a path that
            // matches nothing, falls back to the actor itself.
            Transform parent = string.IsNullOrEmpty(parentPath) ? null : actor.Find(parentPath);
            return parent != null ? parent : actor;
        }
    }

    /// <summary>
    /// An item with no "type" property is read as a plain BaseInteractionData, and a type name not
    /// listed here makes deserialization throw.
    /// </summary>
    [JsonPolymorphic(TypeDiscriminatorPropertyName = "type")]
    [JsonDerivedType(typeof(InteractionData_AnimPlay), "AnimPlay")]
    [JsonDerivedType(typeof(InteractionData_AudioPlay), "AudioPlay")]
    [JsonDerivedType(typeof(InteractionData_ImagePlay), "ImagePlay")]
    [JsonDerivedType(typeof(InteractionData_VideoPlay), "VideoPlay")]
    [JsonDerivedType(typeof(InteractionData_URLPlay), "URLPlay")]
    public class BaseInteractionData
    {
        public double delayTime;
        public string showName;
    }

    public class InteractionData_AnimPlay : BaseInteractionData
    {
        public string animName;
        public bool animBackType;
    }

    public class InteractionData_AudioPlay : BaseInteractionData
    {
        public string clipName;
        private AudioClip m_Clip;

        public void SetClip(AudioClip clip)
        {
            m_Clip = clip;
        }

        public AudioClip GetClip()
        {
            return m_Clip;
        }
    }

    public class InteractionData_ImagePlay : BaseInteractionData
    {
        public string imageName;
        private Texture2D m_Image;

        public void SetImage(Texture2D image)
        {
            m_Image = image;
        }

        public Texture2D GetImage()
        {
            return m_Image;
        }
    }

    public class InteractionData_VideoPlay : BaseInteractionData
    {
        public string videoName;
    }

    public class InteractionData_URLPlay : BaseInteractionData
    {
        public string url;
    }
}
