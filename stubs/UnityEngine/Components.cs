// Stand-in for the Unity engine: the built-in components that the scripts use (camera, renderers,
// particles, colliders, text, audio source, legacy Animation and Animator). Nothing is drawn or
// heard; each keeps the state that its members set and report.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Screen size and field of view are fixed, so both point conversions assume a 1920 by 1080
        /// screen and a 60 degree vertical view, unlike Unity, which uses the current screen and
        /// the camera's own fieldOfView.
        /// </summary>
        const float k_Width = 1920;
        const float k_Height = 1080;
        const float k_FieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float HalfHeight(float depth)
        {
            return depth * (float)Math.Tan(k_FieldOfView * Math.PI / 360);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = HalfHeight(local.z);
            return new Vector3((local.x / (half * k_Width / k_Height) + 1) * k_Width / 2, (local.y / half + 1) * k_Height / 2, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = HalfHeight(position.z);
            Vector3 local = new Vector3((position.x * 2 / k_Width - 1) * half * k_Width / k_Height, (position.y * 2 / k_Height - 1) * half, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, unlike Unity, which returns null for a shader it
            // cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader = Shader.Find("Standard");
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }
    }

    /// <summary>
    /// Plays from the start, as with Unity's "play on awake"; alive while it or a system below it
    /// plays (Unity's default withChildren = true).
    /// </summary>
    public class ParticleSystem : Component
    {
        bool m_Playing = true;
        public bool enableEmission = true;

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>
        /// Only the play flags count, so a system is dead as soon as it and every system below it
        /// is stopped, unlike Unity, where a stopped system stays alive until its particles die
        /// out; enableEmission has no effect here.
        /// </summary>
        public bool IsAlive()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                if (system.m_Playing)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        bool m_Playing;
        bool m_Paused;
        float m_StartTime;

        /// <summary>
        /// The clip's length is never checked, so a clip that does not loop reports playing until
        /// Stop or Pause, unlike Unity, where it stops by itself at its end; a null clip counts as
        /// playing here too.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && Time.time >= m_StartTime; }
        }

        public void Play()
        {
            PlayDelayed(0);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public enum QueueMode
    {
        CompleteOthers,
        PlayNow
    }

    /// <summary>
    /// Legacy animation: one clip plays at a time, until another is played or it is stopped.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
        string m_Playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips[newName] = clip;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            if (!m_Clips.ContainsKey(animation))
            {
                return false;
            }
            m_Playing = animation;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void PlayQueued(string animation, QueueMode queue)
        {
            // With CompleteOthers while a clip plays, the call is dropped, unlike Unity, which
            // queues the animation to start once the others end.
            if (queue == QueueMode.PlayNow || m_Playing == null)
            {
                Play(animation);
            }
        }

        public bool IsPlaying(string name)
        {
            return m_Playing == name;
        }

        public void Stop(string name)
        {
            if (m_Playing == name)
            {
                m_Playing = null;
            }
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        internal string m_Name;

        public bool IsName(string name)
        {
            return m_Name == name;
        }
    }

    /// <summary>
    /// Each clip of the controller is a state of that name, and a trigger of that name leads to
    /// it; the first clip is the default state.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        RuntimeAnimatorController m_Controller;
        AnimationClip m_Current;
        float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                Enter(value != null && value.animationClips.Length > 0 ? value.animationClips[0].name : null);
            }
        }

        void Enter(string state)
        {
            m_Current = m_Controller == null ? null : Array.Find(m_Controller.animationClips, c => c.name == state) ?? m_Current;
            m_StateStart = Time.time;
        }

        public void SetTrigger(string name)
        {
            Enter(name);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            m_StateStart -= normalizedTime * m_Current.length;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return m_Current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = m_Current } };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // normalizedTime ignores speed, unlike Unity, where speed scales how fast a state
            // advances: at speed 2, a 1 s clip reads 0.5 here after 0.5 s, where Unity reads 1.
            return new AnimatorStateInfo { m_Name = m_Current.name, normalizedTime = (Time.time - m_StateStart) / m_Current.length };
        }
    }
}
