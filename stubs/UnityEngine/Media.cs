// Stand-in for the Unity engine (UnityEngine): blank assets, AudioSource, Animator, ParticleSystem, Light.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // 只读出 PNG/JPG 的尺寸
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BE(data, 16, 4); height = BE(data, 20, 4);
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) { i++; continue; }
                byte m = data[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = BE(data, i + 5, 2); width = BE(data, i + 7, 2);
                    return true;
                }
                i += 2 + BE(data, i + 2, 2);
            }
            return false;
        }
        static int BE(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }
    }

    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public partial class Material : Object { }

    public partial class AudioClip : Object
    {
        public float length => 0f;
    }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
    }

    public partial class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }

        // 不循环的片段播完即空闲；空白片段长度为 0，下一帧就空闲
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTimeD < startedAt + clip.length || Time.unscaledTimeD == startedAt);
        public void Play() { playing = true; startedAt = Time.unscaledTimeD; }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
    }

    public partial class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string lastState { get; private set; }
        public string lastTrigger { get; private set; }
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void Play(string stateName) => lastState = stateName;
        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        internal override void OnCloned() => bools = new Dictionary<string, bool>(bools);
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public partial class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }
}
