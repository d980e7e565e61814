// Stand-in for Unity's assets and rendering: Resources.Load, TextAsset, AudioClip, AudioSource,
// Camera, Physics.Raycast, Material, RenderSettings, Animator, TextMesh. There is no renderer:
// audio prints one line a clip, and a skybox that is set prints one line with its colours. A
// prefab is a small JSON file at its Resources path giving its tag, pose and component fields; any
// other path loads a blank placeholder object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                string file = Path.Combine(Root, path);
                string name = Path.GetFileName(path);
                if (type == typeof(TextAsset))
                    asset = File.Exists(file + ".txt") ? new TextAsset { name = name, text = File.ReadAllText(file + ".txt") } : null;
                else if (type == typeof(AudioClip))
                    asset = new AudioClip { name = name };
                else
                    asset = LoadPrefab(name, file + ".json");
                loaded[key] = asset;
            }
            return asset;
        }

        static GameObject LoadPrefab(string name, string file)
        {
            var go = new GameObject(name, true);
            if (!File.Exists(file)) return go;
            JsonElement data = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            foreach (JsonProperty p in data.EnumerateObject())
            {
                if (p.Name == "tag") go.tag = p.Value.GetString();
                else if (p.Name == "localPosition") go.transform.localPosition = ToVector(p.Value);
                else if (p.Name == "localScale") go.transform.localScale = ToVector(p.Value);
                else if (p.Name == "components")
                {
                    foreach (JsonProperty c in p.Value.EnumerateObject())
                    {
                        Component comp = go.AddComponent(Engine.FindType(c.Name));
                        foreach (JsonProperty f in c.Value.EnumerateObject())
                        {
                            FieldInfo field = comp.GetType().GetField(f.Name);
                            field.SetValue(comp, f.Value.Deserialize(field.FieldType));
                        }
                    }
                }
            }
            return go;
        }

        static Vector3 ToVector(JsonElement e)
        {
            float[] v = e.Deserialize<float[]>();
            return new Vector3(v[0], v[1], v[2]);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() { Debug.Log("[sound] play " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { if (clip) Debug.Log("[sound] stop " + clip.name); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { Debug.Log("[sound] play " + c.name); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        // A plain front view: screen x,y are world x,y, looking along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, -10000f), new Vector3(0, 0, 1));
        }
    }

    public static class Physics
    {
        // The nearest active sphere collider that the ray passes through.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                SphereCollider s = go.FindComponent<SphereCollider>();
                if (s == null) continue;
                Vector3 c = go.transform.position;
                Vector3 sc = go.transform.lossyScale;
                float r = s.radius * Math.Max(Math.Abs(sc.x), Math.Max(Math.Abs(sc.y), Math.Abs(sc.z)));
                float dx = c.x - ray.origin.x, dy = c.y - ray.origin.y;
                // Only sphere colliders count, and the ray's direction is ignored: a sphere is hit
                // when its centre lies within its scaled radius of the ray origin in x and y, and
                // the one with the lowest z wins. Unity's Raycast tests every collider shape along
                // the ray's own direction.
                if (dx * dx + dy * dy > r * r || c.z >= best) continue;
                best = c.z;
                hit.collider = s;
            }
            return hit.collider != null;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Material source)
        {
            if (source != null) colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

        public override string ToString() { return string.Join(", ", colors.OrderBy(c => c.Key).Select(c => c.Key + " " + c.Value)); }
    }

    public static class RenderSettings
    {
        static Material sky = new Material(null);

        // There is no sky to draw: setting one prints its colours.
        public static Material skybox
        {
            get { return sky; }
            set { sky = value; Debug.Log("[sky] " + value); }
        }
        public static Color ambientSkyColor = Color.white;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing in this stub, whereas Unity's SetTrigger sets the named trigger parameter
        /// on the animator's controller.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color;
        public int fontSize;
    }
}
