// Stand-in for the Unity engine: loaded assets (AudioClip, Texture2D, AssetBundle) and WWW, which
// reads a local file. A WAV or MP3 clip gets its length from the file's header, nothing is decoded
// otherwise; an asset bundle's bytes are the UTF-8 path of an asset that Resources.Add registered.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        WAV,
        MPEG
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        internal static AudioClip Decode(byte[] data, AudioType type)
        {
            return new AudioClip { length = type == AudioType.WAV ? WavLength(data) : Mp3Length(data) };
        }

        static float WavLength(byte[] data)
        {
            if (data.Length < 12 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE")
            {
                return 0;
            }
            int bytesPerSecond = 0;
            for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(data, i, 4);
                if (chunk == "fmt ")
                {
                    bytesPerSecond = BitConverter.ToInt32(data, i + 16);
                }
                else if (chunk == "data" && bytesPerSecond > 0)
                {
                    return (float)Math.Min(BitConverter.ToInt32(data, i + 4), data.Length - i - 8) / bytesPerSecond;
                }
            }
            return 0;
        }

        static readonly int[] s_Mp3Bitrates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };

        /// <summary>
        /// MPEG-1 layer III: the length at the bitrate of the first frame header.
        /// </summary>
        static float Mp3Length(byte[] data)
        {
            int start = 0;
            if (data.Length > 10 && Encoding.ASCII.GetString(data, 0, 3) == "ID3")
            {
                start = 10 + (data[6] << 21 | data[7] << 14 | data[8] << 7 | data[9]);
            }
            for (int i = start; i + 2 < data.Length; i++)
            {
                int index = data[i + 2] >> 4;
                if (data[i] == 0xFF && (data[i + 1] & 0xFE) == 0xFA && index > 0 && index < s_Mp3Bitrates.Length)
                {
                    return (data.Length - i) * 8f / (s_Mp3Bitrates[index] * 1000);
                }
            }
            return 0;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            return new AssetBundleCreateRequest { assetBundle = new AssetBundle { mainAsset = Resources.Load(Encoding.UTF8.GetString(binary)) } };
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored and only mainAsset is dropped; in Unity, Unload(false) frees
            // the bundle's data and Unload(true) also destroys the objects loaded from it.
            mainAsset = null;
        }
    }

    public class AssetBundleCreateRequest : YieldInstruction
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    /// <summary>
    /// Reads the file at once: a "file://" URL or a plain path; a missing file gives an error.
    /// </summary>
    public class WWW : IDisposable
    {
        readonly string m_Url;

        public WWW(string url)
        {
            m_Url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
            }
            else
            {
                error = "Couldn't open file " + path;
                bytes = new byte[0];
            }
        }

        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(false, false, m_Url.ToLower().EndsWith(".mp3") ? AudioType.MPEG : AudioType.WAV); }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            AudioClip clip = AudioClip.Decode(bytes, audioType);
            clip.name = Path.GetFileNameWithoutExtension(m_Url);
            return clip;
        }

        public Texture2D texture
        {
            get { return new Texture2D(); }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.CreateFromMemory(bytes).assetBundle; }
        }

        /// <summary>
        /// The body is empty here; in Unity, Dispose aborts a download still in progress and
        /// releases its resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
