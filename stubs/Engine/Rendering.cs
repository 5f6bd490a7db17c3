// Stand-in for Unity's engine API (UnityEngine): renderers, particle systems and the camera; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; }
        /// <summary>
        /// Here sharedMaterial and material are the same object. In Unity, reading material makes
        /// and assigns a copy for this renderer. So a change made through it here reaches every
        /// renderer holding that material.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }

        // World-space box (min, max) of what would be drawn; false when nothing would be.
        internal virtual bool Box(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position;
            min = new Vector2(p.x - 0.5f, p.y - 0.5f);
            max = new Vector2(p.x + 0.5f, p.y + 0.5f);
            return true;
        }

        public Bounds bounds
        {
            get
            {
                if (!Box(out Vector2 min, out Vector2 max)) return new Bounds(transform.position, Vector3.zero);
                return new Bounds((Vector3)((min + max) / 2), (Vector3)(max - min));
            }
        }

        // Enabled, on an active object, and inside the main camera's view.
        public bool isVisible
        {
            get
            {
                if (!enabled || !Alive || !go.activeInHierarchy) return false;
                // Unity's isVisible reports whether any camera, the scene view included, rendered
                // the object last frame. Here only the main camera's view box at query time
                // counts.
                Camera cam = Camera.main;
                if (cam == null || !Box(out Vector2 min, out Vector2 max)) return false;
                cam.View(out Vector2 cmin, out Vector2 cmax);
                return min.x <= cmax.x && max.x >= cmin.x && min.y <= cmax.y && max.y >= cmin.y;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            if (sprite == null) return false;
            Bounds b = sprite.bounds;
            Vector3 c = transform.TransformPoint(b.center), s = transform.lossyScale;
            Vector3 r = transform.rotation * Vector3.right, u = transform.rotation * Vector3.up;
            float hx = Math.Abs(b.extents.x * s.x), hy = Math.Abs(b.extents.y * s.y);
            float ex = Math.Abs(r.x) * hx + Math.Abs(u.x) * hy, ey = Math.Abs(r.y) * hx + Math.Abs(u.y) * hy;
            min = new Vector2(c.x - ex, c.y - ey);
            max = new Vector2(c.x + ex, c.y + ey);
            return true;
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public Gradient colorGradient { get; set; } = new Gradient();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }
        /// <summary>
        /// An out-of-range index is silently ignored here, where Unity reports an error.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < positions.Length ? positions[index] : Vector3.zero;
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length && i < positions.Length; i++) positions[i] = ps[i]; }

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 p in positions)
            {
                Vector3 w = useWorldSpace ? p : transform.TransformPoint(p);
                min = new Vector2(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
                max = new Vector2(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
            }
            return positions.Length > 0;
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool playOnAwake { get; set; } = true;
        MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public bool isPlaying => playing && Alive && go.activeInHierarchy;
        public bool isStopped => !isPlaying;
        public void Play() => playing = true;
        /// <summary>
        /// The flag is ignored, so child particle systems are not played or stopped along with this
        /// one as they are in Unity.
        /// </summary>
        public void Play(bool withChildren) => Play();
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => Stop();
        public void Clear() { }
        public MainModule main => new MainModule(this);

        internal override void EngineEnable() { if (playOnAwake) playing = true; }
        internal override void EngineDisable() { playing = false; }

        // A view onto the system: setting a value writes it back to the system, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.m_StartColor; set => system.m_StartColor = value; }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    // Orthographic, looking along +z; the screen is 1920 x 1080 pixels, (0,0) bottom-left, mapped onto the camera's view.
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1920f, ScreenHeight = 1080f;
        internal static readonly List<Camera> all = new List<Camera>();

        public float orthographicSize { get; set; } = 5f;
        public float aspect { get; set; } = 16f / 9f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; } = Color.black;

        public Camera() { all.Add(this); }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed || c.go != null && c.go.destroyed);
                foreach (Camera c in all)
                    if (c.go != null && c.enabled && c.go.activeInHierarchy && c.go.tag == "MainCamera") return c;
                return null;
            }
        }

        internal void View(out Vector2 min, out Vector2 max)
        {
            // The view box ignores the camera's rotation, where Unity turns the view with the
            // camera.
            Vector3 p = transform.position;
            float h = orthographicSize, w = h * aspect;
            min = new Vector2(p.x - w, p.y - h);
            max = new Vector2(p.x + w, p.y + h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            View(out Vector2 min, out Vector2 max);
            return new Vector3(min.x + position.x / ScreenWidth * (max.x - min.x), min.y + position.y / ScreenHeight * (max.y - min.y), position.z + transform.position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            View(out Vector2 min, out Vector2 max);
            return new Vector3((position.x - min.x) / (max.x - min.x) * ScreenWidth, (position.y - min.y) / (max.y - min.y) * ScreenHeight, position.z - transform.position.z);
        }
    }
}
