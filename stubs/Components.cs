// A plain stand-in for the Unity engine, not the engine: the components the scripts use (colliders,
// bodies, animators, sound, lights, renderers, cameras, navigation) and scene loading. No rendering and
// no real physics: colliders are spheres, agents walk straight, bodies keep the impulses given to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// The stand-in's own: every collider is a sphere of this radius around its object.
        /// </summary>
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        internal Collision(Collider other) => collider = other;
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity;
        public readonly List<Vector3> impulses = new();
        public readonly List<Vector3> torques = new();

        public void AddForce(Vector3 force, ForceMode mode) => impulses.Add(force);
        public void AddTorque(float x, float y, float z, ForceMode mode) => torques.Add(new Vector3(x, y, z));

        /// <summary>
        /// A free body under gravity comes to rest on the ground (y = 0) by the next frame.
        /// </summary>
        internal void Land()
        {
            var position = transform.position;
            position.y = 0;
            transform.position = position;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider hit within the distance whose layer the mask lets through, triggers
        /// included; a ray that starts inside a collider does not hit it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>
        /// Every hit, nearest first.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = ~0)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Host.Live<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var to = c.transform.position - origin;
                var along = Vector3.Dot(to, direction.normalized);
                var miss = Vector3.Dot(to, to) - along * along;
                if (to.magnitude < c.radius || along < 0 || miss > c.radius * c.radius)
                    continue;
                var distance = along - Mathf.Sqrt(c.radius * c.radius - miss);
                if (distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly List<string> triggers = new();
        public readonly Dictionary<string, bool> bools = new();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            Host.Print($"{gameObject.Who} animation {name}");
        }

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1;
        public AudioClip clip;

        /// <summary>
        /// A source that was silent is heard once its volume is raised.
        /// </summary>
        public float volume
        {
            get => _volume;
            set
            {
                if (value > 0 && value != _volume)
                    Host.Print($"Sound {clip?.name} from {gameObject.Who} at volume {value}");
                _volume = value;
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) =>
            Host.Print($"Sound {clip?.name} at {position}");

        public void PlayOneShot(AudioClip clip, float volumeScale) => Host.Print($"Sound {clip?.name} from {gameObject.Who}");
    }

    public class Light : Behaviour
    {
        private Color _color = Color.white;
        public float intensity = 1;

        public Color color
        {
            get => _color;
            set
            {
                if (!value.Equals(_color))
                    Host.Print($"{gameObject.Who} light {value}");
                _color = value;
            }
        }
    }

    public class Material
    {
        private readonly Dictionary<string, Color> _colors = new();
        public Color color;

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.GetValueOrDefault(name);

        /// <summary>
        /// Shader keywords matter to a renderer only: nothing here.
        /// </summary>
        public void EnableKeyword(string keyword)
        {
        }
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        public int positionCount;
        public Vector3[] positions = Array.Empty<Vector3>();

        public void SetPositions(Vector3[] points) => positions = points;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = Array.Empty<Vector3>();
    }

    /// <summary>
    /// Walks its object straight toward its destination at its speed, one step a frame.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public void ResetPath() => destination = null;

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path) => SetDestination(path.corners.Last());

        internal void Move()
        {
            if (destination == null)
                return;
            var way = destination.Value - transform.position;
            var step = speed * Time.deltaTime;
            if (way.magnitude > step)
                transform.position += way.normalized * step;
            else
                (transform.position, destination) = (destination.Value, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The stand-in's own: the scene last loaded.
        /// </summary>
        public static string loadedScene { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Host.Print($"Load scene {sceneName}");
        }
    }
}
