// Stand-in for Unity's blank art, sound and rendering components: Sprite, Texture2D, AudioClip, Material,
// MeshRenderer, Light, Canvas, Camera (a plain 1920 x 1080, 60 degree perspective camera), AudioSource, ParticleSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Blank asset and component types that only record what they are given: nothing is drawn,
    /// played or simulated, and fields and counters such as Properties, Plays and SimulatedTime let
    /// calling code read back what was asked of them.
    /// </summary>
    public class Sprite : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        [NonSerialized] public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
        /// <summary>
        /// SetColor and SetFloat only store into Properties, which is kept apart from the color
        /// field, unlike Unity, where color reads and writes the shader's main color property.
        /// </summary>
        public void SetColor(string property, Color c) => Properties[property] = c;
        public void SetFloat(string property, float f) => Properties[property] = f;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        [NonSerialized] bool ownMaterial;
        // As in Unity, the first use of material gives this renderer a copy of its own.
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = (Material)Cloner.CopyAsset(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            float x = (p.x / Screen.width * 2 - 1) * t * aspect, y = (p.y / Screen.height * 2 - 1) * t;
            return new Ray(transform.position, transform.TransformDirection(new Vector3(x, y, 1)).normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            return new Vector3((v.x / v.z / (t * aspect) + 1) / 2 * Screen.width, (v.y / v.z / t + 1) / 2 * Screen.height, v.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, mute;
        [NonSerialized] public int Plays;
        /// <summary>
        /// Play and PlayOneShot only add one to Plays and ignore the clip passed in, unlike Unity,
        /// which plays sound.
        /// </summary>
        public void Play() => Plays++;
        public void PlayOneShot(AudioClip c) => Plays++;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float simulationSpeed = 1;
        public bool useUnscaledTime, useAutoRandomSeed = true;
        [NonSerialized] public float SimulatedTime;
        [NonSerialized] public bool isPlaying;
        public MainModule main => new MainModule(this);

        public void Play(bool withChildren) => isPlaying = true;
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior)
        {
            isPlaying = false;
            if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear) SimulatedTime = 0;
        }
        /// <summary>
        /// Only adds t to SimulatedTime (or restarts from t) and ignores withChildren and
        /// fixedTimeStep, while Unity advances the particles themselves.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            SimulatedTime = restart ? t : SimulatedTime + t;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem s) { system = s; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value.color; }
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
            public bool useUnscaledTime => system.useUnscaledTime;
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient { color = c };
        }
    }
}
