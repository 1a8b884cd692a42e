// Stand-in for the Unity engine: plain state of the built-in components src uses (renderers, particles, audio,
// colliders, camera, canvas group) and the inspector attributes. Nothing is drawn, played or simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        /// <summary>Never null, as in Unity: a blank material is made on first use.</summary>
        public Material material { get => mat ?? (mat = new Material { name = name + " (Instance)" }); set => mat = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayDelayed(float delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Bounds are a box of <see cref="size"/> around the transform's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    /// <summary>Bounds are a box of <see cref="size"/> around the transform's position plus <see cref="offset"/>.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, new Vector3(size.x, size.y, 0));
    }

    public class Camera : Behaviour
    {
        public float depth;
        /// <summary>The first enabled, active camera tagged "MainCamera", else the first enabled, active camera.</summary>
        public static Camera main
        {
            get
            {
                var all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
        /// <summary>No projection: the point is returned as is.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
