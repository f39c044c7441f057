// Stand-in for UnityEngine (rendering holders): Material, Shader, Renderer, MeshRenderer, Camera, Light, Canvas, CanvasGroup; they keep values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    // The project's shaders (URP) name the main colour "_BaseColor" and the main texture "_BaseMap".
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader { get; set; }
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get => GetColor("_BaseColor"); set => SetColor("_BaseColor", value); }
        public Texture mainTexture { get => GetTexture("_BaseMap"); set => SetTexture("_BaseMap", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    // A renderer starts with two blank material slots, as the game's models have (slot 1 is a card's face or a frame).
    // Reading material/materials gives this renderer its own copies of the materials it does not own yet, as Unity
    // does. Arrays are replaced, never changed in place; a clone owns nothing, so it copies before changing.
    public class Renderer : Component
    {
        Material[] shared = { new Material { name = "Default-Material" }, new Material { name = "Default-Material" } };
        [NonSerialized] HashSet<Material> owned = new HashSet<Material>();

        Material[] Instanced()
        {
            var m = (Material[])shared.Clone();
            for (int i = 0; i < m.Length; i++)
            {
                if (m[i] != null && !owned.Contains(m[i]))
                {
                    m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
                    owned.Add(m[i]);
                }
            }
            return shared = m;
        }

        public Material material
        {
            get => shared.Length == 0 ? null : Instanced()[0];
            set
            {
                SetFirst(value);
                owned.Add(value);
            }
        }

        public Material[] materials
        {
            get => (Material[])Instanced().Clone();
            set
            {
                shared = (Material[])value.Clone();
                owned.UnionWith(shared);
            }
        }

        void SetFirst(Material m)
        {
            var s = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
            s[0] = m;
            shared = s;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first active camera tagged MainCamera, else any active camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in FindObjectsByType<Camera>(FindObjectsSortMode.None))
                {
                    if (c == null || !c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        // A ray from the camera along its view direction; the host tells which object is under the mouse.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.rotation * Vector3.forward);
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
