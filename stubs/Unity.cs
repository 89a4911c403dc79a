// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering, UnityEngine.AddressableAssets): not the project's own code, just enough of a scene graph, assets and math for the plug-in to run outside the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>False for null and for a destroyed object, as in Unity.</summary>
        public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;

        /// <summary>Copies the hierarchy of original, names, active states and local placement, under parent; as in Unity, the copy's own name ends in "(Clone)".</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Only names, active states and local placement are copied. Unity would also clone
            // every component, so a copy here has nothing but its Transform.
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            foreach (var child in original.transform.children)
                Instantiate(child.gameObject, copy.transform).name = child.name;
            copy.transform.parent = parent;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction here happens at once, where Unity defers it to the end of the frame. A
            // destroyed GameObject is unparented immediately, and every component and object under
            // it is flagged destroyed.
            switch (obj)
            {
                case GameObject gameObject:
                    gameObject.transform.parent = null;
                    foreach (var component in gameObject.GetComponentsInChildren<Component>(true))
                        component.destroyed = component.gameObject.destroyed = true;
                    break;
                // Unity refuses to destroy a Transform and logs an error; this stub silently does
                // nothing.
                case Transform _:
                    break;
                case Component component:
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity names a GameObject made this way "New Game Object"; here the name is empty.
        /// </summary>
        public GameObject() : this("") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unity would run the new component's Awake and OnEnable here; this stub only creates the
        /// component and attaches it.
        /// </summary>
        public Component AddComponent(Type componentType) => Attach((Component)Activator.CreateInstance(componentType));

        /// <summary>This object's components and its descendants', depth first; without includeInactive an inactive object hides its subtree.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject gameObject, bool includeInactive, List<T> found) where T : class
        {
            if (!includeInactive && !gameObject.activeSelf)
                return;
            found.AddRange(gameObject.components.OfType<T>());
            foreach (var child in gameObject.transform.children)
                Collect(child.gameObject, includeInactive, found);
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Setting parent keeps localPosition, localScale and localEulerAngles unchanged.
                // Unity instead keeps the world placement and recomputes the local values, so a
                // bone placed before parenting lands elsewhere in Unity.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Follows a relative path of child names, such as "a/b/c"; null where a step is missing.</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var step in path.Split('/'))
            {
                current = current.children.FirstOrDefault(child => child.name == step);
                if (current is null)
                    return null;
            }
            return current;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Sprite : Object { }

    public sealed class Mesh : Object { }

    public sealed class Shader : Object { }

    public class Material : Object
    {
        public Shader shader { get; set; }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 back => new Vector3(0f, 0f, -1f);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        /// <summary>
        /// Unity's == on Vector3 is approximate and treats vectors less than about 1e-5 apart as
        /// equal; this stub compares exactly.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
        public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);

        public bool Equals(Vector3 other) => x == other.x && y == other.y && z == other.z;
        public override bool Equals(object obj) => obj is Vector3 other && Equals(other);
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
    }

    /// <summary>
    /// Unity's WrapMode also has Once, Loop and PingPong, and there ClampForever is 8, not 1.
    /// </summary>
    public enum WrapMode
    {
        Default,
        ClampForever
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; }
        public float value { get; }
    }

    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public Keyframe[] keys { get; }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
    }

    /// <summary>
    /// The stand-in's bundle is text: one asset path a line. Each listed asset is made blank on
    /// first load, named after its file name without the extension, and served as the same object
    /// afterwards.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<string> paths;
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private AssetBundle(List<string> paths) => this.paths = paths;

        public static AssetBundle LoadFromStream(Stream stream)
        {
            var paths = new List<string>();
            using (var reader = new StreamReader(stream))
                for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    if (line.Trim().Length > 0)
                        paths.Add(line.Trim());
            return new AssetBundle(paths);
        }

        /// <summary>Finds a listed asset by its whole path, with either slash and in any case, or by its file name.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            var wanted = Normalize(name);
            var path = paths.FirstOrDefault(p => Normalize(p) == wanted || Normalize(Path.GetFileName(p)) == wanted);
            if (path is null)
                return null;
            if (!loaded.TryGetValue(path, out var asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(path);
                loaded[path] = asset;
            }
            return asset as T;
        }

        private static string Normalize(string path) => path.Replace('\\', '/').ToLowerInvariant();
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine.AddressableAssets
{
    /// <summary>Serves the game's content, which here is only its standard shader.</summary>
    public static class Addressables
    {
        private static readonly Dictionary<string, Object> content = new Dictionary<string, Object>
        {
            ["RoR2/Base/Shaders/HGStandard.shader"] = new Shader { name = "HGStandard" },
        };

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object =>
            new AsyncOperationHandle<T>(key is string path && content.TryGetValue(path, out var asset) ? asset as T : null, key);
    }

    public struct AsyncOperationHandle<T> where T : Object
    {
        private readonly T result;
        private readonly object key;

        internal AsyncOperationHandle(T result, object key)
        {
            this.result = result;
            this.key = key;
        }

        public T WaitForCompletion() => result ?? throw new InvalidOperationException($"No {typeof(T).Name} under the key \"{key}\"");
    }

    public class AssetReferenceT<TObject> where TObject : Object { }
}
