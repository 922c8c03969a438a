// Stand-in for the Unity engine: visual and audio components and assets (they keep values, nothing more), and the Android bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture { }
    public class RuntimeAnimatorController : Object { }
    public class Shader : Object { public bool isSupported => true; }

    public class Material : Object
    {
        public Shader shader { get; set; }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTexture(string name, Texture value) => values[name] = value;
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing, while Unity copies the source into the destination through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Always false, while Unity reports whether the current state has that name.
        /// </summary>
        public bool IsName(string name) => false;
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        readonly Dictionary<int, bool> values = new Dictionary<int, bool>();
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) h = (h ^ c) * 16777619;
            return (int)h;
        }
        public void SetBool(string name, bool value) => values[StringToHash(name)] = value;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => values[id] = true;
        public void ResetTrigger(string name) => values[StringToHash(name)] = false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.Live)
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g.comps) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // There is no projection here: one world unit maps to 50 pixels from the screen
            // centre, unlike Unity, which uses the camera's projection and viewport.
            return new Vector3(Screen.width / 2f + d.x * 50, Screen.height / 2f + d.y * 50, d.z);
        }
    }

    public class Canvas : Behaviour { }

    public abstract class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class SkinnedMeshRenderer : Renderer { public Transform[] bones { get; set; } = new Transform[0]; }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } }

    public class ParticleSystem : Component
    {
        bool emitting = true;
        public bool isPlaying { get; private set; }
        public EmissionModule emission => new EmissionModule { system = this };
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Always false, while Unity gives true as long as the system still has live particles or
        /// is emitting.
        /// </summary>
        public bool IsAlive(bool withChildren) => false;

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) =>
            Engine.Print("Android: " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        public T GetStatic<T>(string fieldName) =>
            typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
