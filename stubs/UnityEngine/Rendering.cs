// Stand-in for the Unity engine: Camera, Canvas, Animator, ParticleSystem, audio, sprites, text and texture assets, GUILayout and attributes (no rendering).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        //the first enabled camera on an active object tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                {
                    Camera c = g.tag == "MainCamera" && g.activeInHierarchy ? g.GetComponent<Camera>() : null;
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        //orthographic, looking along +z; aspect from the Screen
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
    }

    public class Canvas : Behaviour
    {
        //lays each grid's active children one cell below the other
        public static void ForceUpdateCanvases()
        {
            foreach (GameObject g in Host.objects.ToArray())
            {
                GridLayoutGroup grid = g.activeInHierarchy ? g.GetComponent<GridLayoutGroup>() : null;
                if (grid == null)
                {
                    continue;
                }
                int i = 0;
                foreach (Transform t in g.transform)
                {
                    if (t.gameObject.activeSelf)
                    {
                        Vector3 p = t.localPosition;
                        t.localPosition = new Vector3(p.x, -i++ * grid.cellSize.y, p.z);
                    }
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        //no transition runs, so there is no next state to match
        public bool IsName(string name) => false;
    }

    //no state machine: triggers are recorded, and a trigger mapped with AddEvent calls its method on the next frame
    public class Animator : Behaviour
    {
        public List<string> Triggers = new List<string>();

        readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (events.TryGetValue(name, out List<string> methods))
            {
                foreach (string m in methods)
                {
                    Host.animationEvents.Add((this, m, Host.frame));
                }
            }
        }

        public void AddEvent(string trigger, string method)
        {
            if (!events.ContainsKey(trigger))
            {
                events[trigger] = new List<string>();
            }
            events[trigger].Add(method);
        }

        /// <summary>
        /// This is always false here, while Unity returns true during a running transition.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor { get => system.color; set => system.color = value; }
        }

        Color color = Color.white;

        /// <summary>
        /// Every system lasts one second here, while Unity's default duration is five seconds.
        /// </summary>
        float duration = 1f;

        double playedAt = double.NegativeInfinity;

        public MainModule main => new MainModule(this);

        public bool isStopped => Host.now >= playedAt + duration - 1e-6;

        /// <summary>
        /// This does nothing here, unlike Unity, which removes the particles that are alive.
        /// </summary>
        public void Clear()
        {
        }

        public void Play() => playedAt = Host.now;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Once set, isPlaying never turns false here, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        /// <summary>
        /// No sound plays and the clip is ignored here, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    //no renderer: the pixels stay black
    public class Texture2D : Object
    {
        /// <summary>
        /// The format and mipChain arguments are ignored here, while Unity uses them for the
        /// texture's storage.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream data = new MemoryStream();
            using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                z.Write(new byte[(width * 3 + 1) * height]);
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
            png.Write(chunk);
        }
    }

    public sealed class GUILayoutOption
    {
    }

    //Label keeps the text drawn in the current frame; the layout calls do nothing
    public static class GUILayout
    {
        /// <summary>
        /// Unity draws the label on screen; here the text is only added to Host.gui.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) => Host.gui.Add(text);

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void Space(float pixels)
        {
        }

        /// <summary>
        /// The returned option holds no size here, unlike Unity, whose option fixes the width of
        /// the element.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
