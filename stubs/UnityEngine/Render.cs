// Stand-in for the Unity engine (not Unity's code): animation, sprites, textures and UI components keep their
// values; nothing is drawn. The host reads them to print what the screen shows.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The part of a controller asset the code relies on: what starts a clip, and its events.</summary>
    public class AnimationClip
    {
        public string name;
        /// <summary>The Play state that starts it, or the bool parameters that must all be true.</summary>
        public string state;
        public string[] when = new string[0];
        public List<(float time, string method, int? arg)> events = new List<(float, string, int?)>();
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        string played;
        AnimationClip current;
        float clipTime;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;

        /// <summary>Host side: the bools that are true, and the state or clip playing.</summary>
        public IEnumerable<string> trueBools => bools.Where(b => b.Value).Select(b => b.Key);
        public string currentState => played ?? current?.name;

        public void Play(string state)
        {
            if (state == played) return;
            played = state;
            Enter(clips.FirstOrDefault(c => c.state == state));
        }

        void Enter(AnimationClip clip)
        {
            current = clip;
            clipTime = -1;
        }

        internal void ResetState()
        {
            bools.Clear();
            played = null;
            current = null;
        }

        /// <summary>Picks the clip, then sends the events that fall within this frame's time to the object.</summary>
        internal void Advance(float deltaTime)
        {
            if (played == null)
            {
                AnimationClip next = clips.FirstOrDefault(c => c.state == null && c.when.All(GetBool));
                if (next != current) Enter(next);
            }
            if (current == null) return;
            float from = clipTime, to = clipTime < 0 ? deltaTime : clipTime + deltaTime;
            clipTime = to;
            AnimationClip clip = current;
            foreach (var e in clip.events.Where(e => e.time > from && e.time <= to + 1e-5f).ToList())
            {
                if (current != clip || !gameObject.live) break;
                gameObject.SendMessage(e.method, e.arg);
            }
        }
    }

    public class Texture2D
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads only the size from the PNG header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class GraphicRaycaster : Behaviour
    {
        public bool ignoreReversedGraphics = true;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
