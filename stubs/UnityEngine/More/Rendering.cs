// Stand-in for UnityEngine's art types (Renderer, MeshRenderer, SkinnedMeshRenderer, Material, Texture, Texture2D,
// Sprite, RenderSettings, ParticleSystem) and sound (AudioSource, AudioClip, AudioListener): nothing is drawn or
// heard; each keeps what is set, and a ParticleSystem is alive for its duration after it starts.
using System.Collections.Generic;

namespace UnityEngine
{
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
        Dictionary<string, object> props = new Dictionary<string, object>();

        /// <summary>
        /// Unity has no parameterless Material constructor; it needs a Shader or a Material to
        /// copy.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            props = new Dictionary<string, object>(source.props);
        }

        public Color color
        {
            get { object c; return props.TryGetValue("_Color", out c) ? (Color)c : Color.white; }
            set { props["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { object t; return props.TryGetValue("_MainTex", out t) ? (Texture)t : null; }
            set { props["_MainTex"] = value; }
        }

        public void SetTexture(string name, Texture value) { props[name] = value; }
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) { object f; return props.TryGetValue(name, out f) ? (float)f : 0f; }
    }

    // material/materials give this renderer its own copies of the shared materials (once), as in Unity.
    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        bool ownCopies;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; ownCopies = false; }
        }

        public Material[] materials
        {
            get
            {
                if (!ownCopies)
                {
                    ownCopies = true;
                    sharedMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                }
                return (Material[])sharedMaterials.Clone();
            }
            set { sharedMaterials = (Material[])value.Clone(); ownCopies = true; }
        }

        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0)
                {
                    sharedMaterials = new Material[] { new Material { name = "Default-Material" } };
                }
                return materials[0];
            }
            set { materials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color fogColor { get; set; }
    }

    // Plays from when it is enabled (playOnAwake) for `duration` seconds of game time, or on while `loop`.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        float startTime;

        void OnEnable()
        {
            if (playOnAwake)
            {
                playing = true;
                startTime = Time.time;
            }
        }

        public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }

        /// <summary>
        /// In Unity a system stays alive while emitted particles remain after emission ends. Here
        /// life ends with the duration.
        /// </summary>
        public bool IsAlive(bool withChildren = true)
        {
            if (isPlaying)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                {
                    if (p != this && p.isPlaying)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop. Unity's turns false when a non-looping clip ends, and a
        /// null clip does not play.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
