// Stand-in for the Unity engine (UnityEngine): blank assets, AudioSource, Animator, ParticleSystem, Light.

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public int width { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; }

        // 只读出 PNG 的宽
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            // No height or pixels are read, while Unity decodes PNG or JPG data and sets both
            // width and height.
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            return true;
        }
    }

    public partial class RenderTexture : Texture { }

    public partial class Sprite : Object { }

    public partial class Material : Object { }

    public partial class AudioClip : Object { }

    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes => data;
    }

    public partial class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        // 片段都是空白的：不循环时只在开始的那一帧算在播
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTimeD == startedAt);
        public void Play() { playing = true; startedAt = Time.unscaledTimeD; }
        public void Stop() => playing = false;
    }

    public partial class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        public void Play(string stateName) { }
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public partial class ParticleSystem : Component
    {
        public void Play() { }
    }

    public partial class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
