// Stand-in for the engine's built-in components (Camera, Canvas, renderers, audio source, colliders): state only, nothing drawn or played.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> _cameras = new List<Camera>();

        public Color backgroundColor;
        public float orthographicSize = 5f;

        public Camera() => _cameras.Add(this);

        /// <summary>The first active, enabled camera of the live scenes.</summary>
        public static Camera main
        {
            get
            {
                _cameras.RemoveAll(c => c._destroyed);
                foreach (Camera c in _cameras)
                    if (c._go != null && c.enabled && c._go.IsLive && c._go.activeInHierarchy) return c;
                return null;
            }
        }

        /// <summary>Screen point to world: offset by the camera position, z kept.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(position.x + p.x, position.y + p.y, position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Collider2D : Behaviour { }
}
