// Stand-in for Unity's rendering, audio and animation components (UnityEngine): nothing is drawn, played or
// animated; the members keep the state that is set. Camera.ViewportPointToRay and Terrain.SampleHeight give
// real answers for a perspective camera and a flat terrain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) { _floats[name] = value; }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; } = new Material();

        /// <summary>The renderer's own copy of its shared material, made on first use, as Unity's.</summary>
        public Material material
        {
            get { return _material ?? (_material = new Material { color = sharedMaterial.color }); }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first active camera tagged MainCamera, else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                var cams = Engine.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }

        /// <summary>A world point in screen pixels (z: its distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * h * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * h) + 1) / 2 * Screen.height, local.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class Animation : Behaviour
    {
        public string playing { get; private set; }

        public bool Play() { playing = "default"; return true; }

        public bool Play(string animation) { playing = animation; return true; }

        public void Stop() { playing = null; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        /// <summary>The curve's value at time, straight between its keys.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            return keys[keys.Length - 1].value;
        }
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain { get { return (Terrain)Object.FindObjectOfType(typeof(Terrain)); } }

        /// <summary>The height of the flat terrain under the point, relative to the terrain's position.</summary>
        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
