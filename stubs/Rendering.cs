// Stand-in for the Unity engine's rendering and physics parts that the scripts touch: renderers and
// materials (values only, nothing is drawn), cameras with screen/world conversion, sphere colliders
// and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // This stub returns a new Shader for any name, including names that do not exist, and
            // a new object on every call. Unity returns null for an unknown shader and the same
            // shader object for repeated finds.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> keywords = new HashSet<string>();
        internal Renderer owner;

        public Shader shader { get; set; }
        /// <summary>-1 takes the shader's queue.</summary>
        public int renderQueue { get; set; } = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "Material" : shader.name;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            keywords = new HashSet<string>(source.keywords);
            renderQueue = source.renderQueue;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : new Color(0f, 0f, 0f, 0f);
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        /// <summary>The colour properties set on this material, for the host to print.</summary>
        public IReadOnlyDictionary<string, Color> colorProperties => colors;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
        public Color[] colors { get; set; }
    }

    public class Sprite : Object
    {
    }

    /// <summary>The first read of material after an assignment gives this renderer its own copy.</summary>
    public class Renderer : Component
    {
        private Material current;

        public Material material
        {
            get
            {
                if (current != null && current.owner != this)
                {
                    current = new Material(current) { owner = this };
                    current.name += " (Instance)";
                }
                return current;
            }
            set { current = value; }
        }

        public Material sharedMaterial
        {
            get { return current; }
            set { current = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
        public bool allowOcclusionWhenDynamic = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
        public Rendering.LightProbeUsage lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here; Unity reports the real size of the window
        /// or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>Camera space at one pixel per unit, centred on the screen, depth in z.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Engine.FindFirst<Camera>(c => c.enabled && c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + c.x, Screen.height / 2f + c.y, c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
            return transform.position + transform.rotation * c;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>A sphere whose diameter is the largest component of its object's scale.</summary>
    public class SphereCollider : Collider
    {
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.ActiveObjects)
            {
                Collider collider = go.GetComponent<Collider>();
                if (collider == null || !collider.enabled)
                {
                    continue;
                }
                Vector3 s = go.transform.lossyScale;
                // Every collider type is tested as a sphere whose radius is half the largest
                // absolute scale component. Unity tests each collider against its own shape, size
                // and centre.
                float radius = 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                Vector3 oc = ray.origin - go.transform.position;
                float b = Vector3.Dot(oc, ray.direction);
                float c = oc.sqrMagnitude - radius * radius;
                float disc = b * b - c;
                if (disc < 0)
                {
                    continue;
                }
                float root = (float)Math.Sqrt(disc);
                float t = -b - root;
                // When the ray starts inside the sphere, this stub takes the far intersection and
                // counts it as a hit; Unity's Physics.Raycast does not detect colliders that
                // contain the ray's origin.
                if (t < 0)
                {
                    t = -b + root;
                }
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = collider, distance = t, point = ray.origin + ray.direction * t };
                }
            }
            return best < float.MaxValue;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }

    public enum LightProbeUsage
    {
        Off,
        BlendProbes
    }

    public enum ReflectionProbeUsage
    {
        Off,
        BlendProbes
    }

    public enum BlendMode
    {
        One = 1,
        OneMinusSrcAlpha = 10
    }

    public enum RenderQueue
    {
        Transparent = 3000
    }
}
