// Plain stand-in for the Unity engine: cameras, renderers, materials, canvases, text meshes,
// animation, audio and particles. Nothing is drawn or heard: these components keep their state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera, active in the scene, tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects())
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Always the whole screen; Unity's pixelRect follows the camera's viewport rect.
        /// </summary>
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>Orthographic projection centred on the camera's position; z is the distance in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always orthographic and ignores the camera's rotation, even when orthographic is
            // false; Unity projects in perspective then.
            var c = transform.position;
            return new Vector3(
                c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize,
                c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(
                ((p.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height,
                p.z - c.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        /// <summary>The outermost canvas among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                var root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }

                return root;
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rectangle's plane: pixels for an overlay (no camera), else through the camera.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var z = rect.position.z;
            worldPoint = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z - cam.transform.position.z));
            // Always true; Unity returns false when the screen ray misses the rectangle's plane.
            return true;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    /// <summary>Ids for names: each name gets the next id the first time it is named.</summary>
    internal static class NameIds
    {
        internal static int Of(List<string> names, string name)
        {
            var i = names.IndexOf(name);
            if (i < 0)
            {
                names.Add(name);
                i = names.Count - 1;
            }

            return i;
        }
    }

    public sealed class SortingLayer
    {
        private static readonly List<string> s_Names = new List<string> { "Default" };

        /// <summary>"Default" is 0; other layer names get the next id the first time they are named.</summary>
        public static int NameToID(string name) => NameIds.Of(s_Names, name);
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly List<string> s_Properties = new List<string>();

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            // A name with no such shader still gives a new Shader here; Unity's Shader.Find
            // returns null for it.
            if (!s_Shaders.TryGetValue(name, out var s) || s == null)
            {
                s_Shaders[name] = s = new Shader { name = name };
            }

            return s;
        }

        public static int PropertyToID(string name) => NameIds.Of(s_Properties, name);
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value)
        {
        }
    }

    public sealed class MaterialPropertyBlock
    {
        public void SetFloat(int nameID, float value)
        {
        }
    }

    public class Renderer : Component
    {
        private Material m_Material;

        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        public Material material => m_Material ?? (m_Material = new Material(Shader.Find("Sprites/Default")));

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public int fontSize { get; set; }
    }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();

        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetTrigger(string name) => m_Triggers.Add(name);
    }

    /// <summary>Legacy animation: the default clip plus the clips of the serialized list "clips".</summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField] private AnimationClip[] clips = new AnimationClip[0];

        public AnimationClip clip { get; set; }

        public AnimationClip GetClip(string name)
        {
            foreach (var c in clips)
            {
                if (c != null && c.name == name)
                {
                    return c;
                }
            }

            return clip != null && clip.name == name ? clip : null;
        }

        public void Play()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => m_Playing && isActiveAndEnabled;
        /// <summary>
        /// isPlaying stays true until Stop, even after a non-looping clip would end; in Unity it
        /// turns false when playback finishes.
        /// </summary>
        public void Play() => m_Playing = clip != null;
        public void Stop() => m_Playing = false;
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2,
    }

    public sealed class ParticleSystem : Component
    {
        private MinMaxCurve m_VelX, m_VelY, m_VelZ;
        private ParticleSystemSimulationSpace m_VelSpace;

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant;
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;
            public AnimationCurve curve;
            public AnimationCurve curveMin;
            public AnimationCurve curveMax;
        }

        /// <summary>A view on the particle system's velocity settings, as Unity's module structs are.</summary>
        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_Owner;

            internal VelocityOverLifetimeModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public MinMaxCurve x
            {
                get { return m_Owner.m_VelX; }
                set { m_Owner.m_VelX = value; }
            }

            public MinMaxCurve y
            {
                get { return m_Owner.m_VelY; }
                set { m_Owner.m_VelY = value; }
            }

            public MinMaxCurve z
            {
                get { return m_Owner.m_VelZ; }
                set { m_Owner.m_VelZ = value; }
            }

            public ParticleSystemSimulationSpace space
            {
                get { return m_Owner.m_VelSpace; }
                set { m_Owner.m_VelSpace = value; }
            }
        }
    }
}
