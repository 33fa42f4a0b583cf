// Stand-in for Unity rendering: Camera (main camera, screen rays, viewport points), renderers, materials,
// shaders, lights, skybox, render and quality settings, particle systems and post-processing settings.
// Nothing is drawn; textures and sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        /// <summary>
        /// The pixel size is fixed here, unlike Unity, where it follows the screen or render
        /// target.
        /// </summary>
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        float Tan => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((p.x / pixelWidth * 2 - 1) * Tan * aspect, (p.y / pixelHeight * 2 - 1) * Tan, 1);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (Mathf.Abs(l.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0);
            return new Vector3(l.x / (l.z * Tan * aspect) * 0.5f + 0.5f, l.y / (l.z * Tan) * 0.5f + 0.5f, l.z);
        }
    }

    public class Texture : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name yields a shader here, created on first request and reused after, unlike Unity,
        /// which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Texture GetTexture(string name) => properties.TryGetValue(name, out var v) ? (Texture)v : null;
    }

    public class Renderer : Behaviour
    {
        private Material _material;
        public Material sharedMaterial;
        public Rendering.LightProbeUsage lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;

        public Material material
        {
            get => _material ??= sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
            set => _material = value;
        }

        internal override void OnCloned()
        {
            if (_material != null) _material = new Material(_material);
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Material skybox = new Material(Shader.Find("Skybox/6 Sided"));
    }

    public static class QualitySettings
    {
        private static int level;
        public static int vSyncCount = 1;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class ParticleSystem : Component
    {
        private int maxParticles = 1000;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles
            {
                get => system.maxParticles;
                set => system.maxParticles = value;
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public class MotionBlur : PostProcessEffectSettings { }
    public class Grain : PostProcessEffectSettings { }
    public class Bloom : PostProcessEffectSettings { }
    public class ChromaticAberration : PostProcessEffectSettings { }
    public class DepthOfField : PostProcessEffectSettings { }
    public class AmbientOcclusion : PostProcessEffectSettings { }

    public class PostProcessProfile : ScriptableObject
    {
        public readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();

        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            var s = CreateInstance<T>();
            settings.Add(s);
            return s;
        }
    }

    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile sharedProfile;
    }
}
