// Stand-in for the Unity engine (UnityEngine), written for this project: transforms, rendering,
// particles, terrain, camera and box-only physics, as far as src/ calls them. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // A parent's scale does not scale the child's offset here, unlike Unity, where a child
            // at local (0, 0, 1) under a parent scaled 2 lies 2 away.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        /// <summary>
        /// Keeps only the world position and leaves the local rotation and scale as they are,
        /// unlike Unity's SetParent, which keeps world rotation and scale too.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader, made on first use, unlike Unity, where a name that is not
            // found gives null.
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly HashSet<string> keywords = new HashSet<string>();
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source) : this(source.shader)
        {
            colors = new Dictionary<string, Color>(source.colors);
            keywords = new HashSet<string>(source.keywords);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Color GetColor(string name) => colors.GetValueOrDefault(name);

        public void SetColor(string name, Color value) => colors[name] = value;

        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        public override string ToString() =>
            string.Join(" ", colors.Select(c => $"{c.Key} {c.Value}").Prepend(shader.name).Concat(keywords));
    }

    public class Renderer : Component
    {
        private Material[] assigned = { new Material(Shader.Find("Standard")) };

        public Material material
        {
            get => assigned[0];
            set => assigned[0] = value;
        }

        public Material[] materials
        {
            // Copies the array but shares the Material objects, unlike Unity, whose materials
            // getter gives the renderer its own instances of them.
            get => (Material[])assigned.Clone();
            set => assigned = (Material[])value.Clone();
        }

        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class ParticleSystem : Component
    {
        private MinMaxGradient startColor;

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }
        }
    }

    public class Terrain : Behaviour
    {
        public bool drawTreesAndFoliage = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first Camera of any object, unlike Unity, which looks for an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    // An axis-aligned box on its transform's position, sized by its scale.
    public class Collider : Component
    {
        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class CharacterController : Component
    {
        public float height = 2f;

        // Moves freely, but stops the feet on the top of a box they fall through.
        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            foreach (Bounds box in FindObjectsOfType<Collider>().Select(c => c.bounds))
            {
                bool over = to.x >= box.min.x && to.x <= box.max.x && to.z >= box.min.z && to.z <= box.max.z;
                if (over && from.y - height / 2f >= box.max.y - 0.01f && to.y - height / 2f < box.max.y)
                {
                    to.y = box.max.y + height / 2f;
                }
            }
            transform.position = to;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest box that the ray enters ahead of its origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Bounds box = collider.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float t1 = (box.min[axis] - origin[axis]) / direction[axis];
                    float t2 = (box.max[axis] - origin[axis]) / direction[axis];
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Object.FindObjectsOfType<Collider>().Any(c =>
            {
                Vector3 min = c.bounds.min, max = c.bounds.max;
                Vector3 gap = position - new Vector3(
                    Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (layerMask & 1 << c.gameObject.layer) != 0 && gap.x * gap.x + gap.y * gap.y + gap.z * gap.z <= radius * radius;
            });
    }
}
