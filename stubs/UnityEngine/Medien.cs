// Stand-in for Unity's engine: sound, pictures and the rest the scripts touch, as state only (nothing is rendered or
// heard here): AudioSource/AudioClip, Microphone (a device: no microphone here, silence), Animator, ParticleSystem,
// Camera, SpriteRenderer/Sprite, TextMesh, Font, Canvas, Mesh/MeshFilter, Terrain, NavMeshBuildSource, attributes.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Sound, animation, particle, camera and drawing components are kept as plain fields and flags
    /// that scripts set and read. Sound timing comes from Laufzeit.zeit, and a pending animation
    /// event fires from Schritt once its delay runs out.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency == 0 ? 0 : (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }

        // a silent clip: every sample is 0
        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Clear(data, 0, data.Length);
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        private bool spielt;
        private double startZeit;

        public bool isPlaying
        {
            get { return spielt && (loop || clip == null || Laufzeit.zeit < startZeit + clip.length); }
        }

        public void Play()
        {
            spielt = true;
            startZeit = Laufzeit.zeit;
        }

        public void Stop()
        {
            spielt = false;
        }
    }

    public static class Microphone
    {
        public static string[] devices
        {
            get { return new string[0]; }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            return AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
        }

        /// <summary>
        /// Always 0 here, so a recording never advances, whereas Unity gives the current sample
        /// position in the recording clip.
        /// </summary>
        public static int GetPosition(string deviceName)
        {
            return 0;
        }

        public static void End(string deviceName)
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        // stand-in only: the last trigger set
        public string letzterTrigger;

        // stand-in only: animation events as the clips hold them: a trigger's clip calls a method (as SendMessage)
        // that many seconds in, while the animator is enabled; playing a state leaves the clip
        private System.Collections.Generic.Dictionary<int, (float, string)> ereignisse = new System.Collections.Generic.Dictionary<int, (float, string)>();
        private string ereignis;
        private float ereignisIn;

        public void Ereignis(string trigger, float sekunden, string methode)
        {
            ereignisse[StringToHash(trigger)] = (sekunden, methode);
        }

        internal void Schritt(float dt)
        {
            if (ereignis != null && enabled && gameObject.activeInHierarchy && (ereignisIn -= dt) <= 0)
            {
                string methode = ereignis;
                ereignis = null;
                gameObject.SendMessage(methode);
            }
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
            letzterTrigger = name;
        }

        public void SetTrigger(int id)
        {
            letzterTrigger = id.ToString();
            if (ereignisse.TryGetValue(id, out (float, string) e))
            {
                (ereignisIn, ereignis) = e;
            }
        }

        public void Play(string stateName)
        {
            ereignis = null;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // viewport (0..1 across the screen) to world, orthographic, centred on the camera
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored and the result's z is the given z unchanged,
            // whereas Unity takes z as a distance in front of the camera and places the point that
            // far along its view.
            float halbeHoehe = orthographicSize;
            float halbeBreite = orthographicSize * Screen.width / Screen.height;
            Vector3 mitte = transform.position;
            return new Vector3(mitte.x + (position.x - 0.5f) * 2 * halbeBreite, mitte.y + (position.y - 0.5f) * 2 * halbeHoehe, position.z);
        }
    }

    public sealed class Sprite : Object
    {
        // stand-in only: art is a blank placeholder with a name
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    public sealed class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }

        // no glyphs here: every character advances by half the size
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = size / 2 };
            return true;
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public sealed class TerrainData : Object
    {
    }

    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : PropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order)
        {
            this.order = order;
        }

        public int order { get; private set; }
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshBuildSourceShape
    {
        Mesh,
        Terrain,
        Box,
        Sphere,
        Capsule,
        ModifierBox
    }

    public struct NavMeshBuildSource
    {
        public NavMeshBuildSourceShape shape;
        public Object sourceObject;
        public Matrix4x4 transform;
        public int area;
    }
}
