// Stand-in for what Unity draws and plays: cameras, lights, renderers, materials, art assets,
// particle systems and audio. Nothing is drawn or heard; each keeps the state the game sets, and a
// particle system or sound plays for its duration.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // The camera tagged MainCamera, as in Unity.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.Objects())
                    if (go.activeInHierarchy && go.m_Tag == "MainCamera")
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        // A pinhole projection onto the fixed screen: x, y in pixels, z the depth along the view.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = local.z;
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(depth) < 1e-4f) depth = 1e-4f;
            return new Vector3(Screen.width / 2f + local.x * f / depth, Screen.height / 2f + local.y * f / depth, local.z);
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Shader : Object
    {
        // Shaders are known by name; each name gives one shared shader.
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.m_Floats = new Dictionary<string, float>(m_Floats);
            copy.m_Textures = new Dictionary<string, Texture>(m_Textures);
            return copy;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        Texture GetTexture(string name) { return m_Textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] internal Material[] m_Materials = new Material[0];
        [NonSerialized] bool m_Own;

        // Each renderer gets its own copies of its materials the first time they are asked for.
        public Material[] materials
        {
            get
            {
                if (!m_Own)
                {
                    m_Own = true;
                    for (int i = 0; i < m_Materials.Length; i++)
                        m_Materials[i] = m_Materials[i] == null ? new Material() : (Material)m_Materials[i].CloneAsset();
                }
                return m_Materials;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public float startWidth = 1;
        public float endWidth = 1;
        public Color startColor = Color.white;
    }

    // Plays for its duration, then stops by itself unless it loops; playOnAwake starts it when its
    // object becomes active.
    public sealed class ParticleSystem : Component
    {
        public float duration = 1;
        public bool loop;
        public bool playOnAwake = true;
        public Color startColor = Color.white;
        [NonSerialized] float m_Time;
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            m_Playing = true;
            m_Time = 0;
            foreach (ParticleSystem child in transform.ChildComponents<ParticleSystem>(false))
                if (child != this) { child.m_Playing = true; child.m_Time = 0; }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in transform.ChildComponents<ParticleSystem>(true)) ps.m_Playing = false;
        }

        internal override bool Ticks { get { return true; } }

        internal override void EngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void EngineDisable() { m_Playing = false; }

        internal override void EngineUpdate()
        {
            if (!m_Playing) return;
            m_Time += Time.deltaTime;
            if (!loop && m_Time >= duration) m_Playing = false;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1;
    }

    // Plays nothing aloud: it plays for as long as the clip lasts.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] float m_Left;

        public bool isPlaying { get { return m_Left > 0; } }

        public void Play()
        {
            if (clip == null) return;
            m_Left = loop ? float.PositiveInfinity : clip.length / Math.Max(0.01f, Math.Abs(pitch));
        }

        public void Stop() { m_Left = 0; }

        internal override bool Ticks { get { return true; } }

        internal override void EngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void EngineUpdate()
        {
            if (m_Left > 0) m_Left -= Time.deltaTime;
        }
    }
}
