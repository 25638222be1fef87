// Stand-in for Unity's leaf components (Unity is not on this machine): AudioSource (prints `[audio] NAME`
// when a clip starts and `[audio-stop] NAME` when a playing clip is stopped; plays for the clip's length
// in unscaled simulated time unless looping), Animator (its parameters drive nothing: the placeholder art
// has no animation clips), Animation (playing state only), ParticleSystem,
// Renderer/SpriteRenderer/MeshRenderer (materials copied on first access, as Unity) and MeshFilter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [NonSerialized] bool m_Playing;
        [NonSerialized] double m_EndTime;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return m_Playing && (m_Loop || Time.s_unscaledTime < m_EndTime); } }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
                return;
            m_Playing = true;
            m_EndTime = Time.s_unscaledTime + m_Clip.length;
            Console.WriteLine("[audio] " + m_Clip.name);
        }

        public void Stop()
        {
            if (isPlaying)
                Console.WriteLine("[audio-stop] " + m_Clip.name);
            m_Playing = false;
        }

        internal override void OnEngineDisable() { Stop(); }
    }

    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        public void SetInteger(string name, int value) { }
    }

    // The placeholder art has no clips: an Animation plays (its looping clip) from Play, or from being
    // enabled when playAutomatically, until Stop.
    public sealed class Animation : Behaviour
    {
        [SerializeField] bool m_PlayAutomatically = true;
        [NonSerialized] bool m_Playing;

        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public bool isPlaying { get { return m_Playing; } }

        public bool Play()
        {
            if (!isActiveAndEnabled)
                return false;
            m_Playing = true;
            return true;
        }

        public void Stop() { m_Playing = false; }

        internal override void OnEngineEnable()
        {
            if (m_PlayAutomatically) Play();
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] bool m_EnableEmission = true;
        public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
    }

    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] Material[] m_Materials;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        // A renderer of the placeholder art has one material slot holding the engine's default material.
        internal virtual string DefaultMaterial { get { return "Default-Material"; } }
        static readonly Dictionary<string, Material> s_Defaults = new Dictionary<string, Material>();

        Material[] Slots
        {
            get
            {
                if (m_Materials == null)
                {
                    Material m;
                    if (!s_Defaults.TryGetValue(DefaultMaterial, out m))
                        s_Defaults[DefaultMaterial] = m = new Material(Shader.Find(DefaultMaterial));
                    m_Materials = new[] { m };
                }
                return m_Materials;
            }
        }

        public Material[] sharedMaterials { get { return (Material[])Slots.Clone(); } }

        // Unity's rule: the first access gives this renderer its own copy of the material.
        public Material material { get { return Slots.Length > 0 ? Own(0) : null; } }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < Slots.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m != null && m.m_Owner != this)
            {
                m = new Material(m) { name = m.name + " (Instance)", m_Owner = this };
                m_Materials[i] = m;
            }
            return m;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        internal override string DefaultMaterial { get { return "Sprites-Default"; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }
}
