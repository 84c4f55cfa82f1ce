// Stand-in of the Unity engine: Animator (parameters, layers, clips whose events are sent when they end),
// Camera, renderers, ParticleSystem and AudioSource (no sound: a played clip is an event).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A clip of an animator controller: played when its parameter takes its value (a trigger when the value
    /// is null; on enable when there is no parameter); when it ends its events are sent with SendMessage and
    /// the CanvasGroup of its object takes its alpha, if it has one.
    /// </summary>
    public class AnimationClip : Object
    {
        public string parameter;
        public object value;
        public float length;
        public float? alpha;
        public bool? active;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public string functionName;
        public object argument;
    }

    public class RuntimeAnimatorController : Object
    {
        public string[] layers = new string[0];
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;

        public bool IsName(string name)
        {
            // Only the bare clip name matches here, unlike Unity, which also accepts the
            // layer-qualified name of a state.
            return stateName == name;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        [NonSerialized] Dictionary<string, object> parameters;
        [NonSerialized] Dictionary<int, float> weights;
        [NonSerialized] AnimationClip playing;
        [NonSerialized] string stateName = string.Empty;
        [NonSerialized] float stateTime;

        Dictionary<string, object> Parameters
        {
            get { return parameters ?? (parameters = new Dictionary<string, object>()); }
        }

        Dictionary<int, float> Weights
        {
            get { return weights ?? (weights = new Dictionary<int, float>()); }
        }

        void Set(string name, object value)
        {
            bool changed = !Equals(Parameters.TryGetValue(name, out object old) ? old : null, value);
            Parameters[name] = value;
            AnimationClip clip = FindClip(name, value);
            if (changed && clip != null)
            {
                Play(clip);
            }
        }

        AnimationClip FindClip(string name, object value)
        {
            if (runtimeAnimatorController == null || !gameObject.activeInHierarchy)
            {
                return null;
            }
            return Array.Find(runtimeAnimatorController.animationClips, clip => clip.parameter == name && Equals(clip.value, value));
        }

        void Play(AnimationClip clip)
        {
            playing = clip;
            stateName = clip.name;
            stateTime = 0;
        }

        internal override void EngineEnable()
        {
            if (runtimeAnimatorController != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (clip.parameter == null)
                    {
                        Play(clip);
                        return;
                    }
                }
            }
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (playing == null || !enabled)
            {
                return;
            }
            stateTime += deltaTime;
            if (stateTime < playing.length)
            {
                return;
            }
            AnimationClip ended = playing;
            playing = null;
            if (ended.alpha.HasValue && GetComponent<CanvasGroup>() != null)
            {
                GetComponent<CanvasGroup>().alpha = ended.alpha.Value;
            }
            foreach (AnimationEvent e in ended.events)
            {
                if (e.argument == null)
                {
                    SendMessage(e.functionName);
                }
                else
                {
                    SendMessage(e.functionName, e.argument);
                }
            }
            if (ended.active.HasValue)
            {
                gameObject.SetActive(ended.active.Value);
            }
        }

        public void SetTrigger(string name)
        {
            AnimationClip clip = FindClip(name, null);
            if (clip != null)
            {
                Play(clip);
            }
            else
            {
                Parameters[name] = true;
            }
        }

        public void SetBool(string name, bool value)
        {
            Set(name, value);
        }

        public bool GetBool(string name)
        {
            return Parameters.TryGetValue(name, out object v) && v is bool b && b;
        }

        public void SetInteger(string name, int value)
        {
            Set(name, value);
        }

        public int GetInteger(string name)
        {
            return Parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        }

        public int GetLayerIndex(string layerName)
        {
            return runtimeAnimatorController == null ? -1 : Array.IndexOf(runtimeAnimatorController.layers, layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (runtimeAnimatorController == null || layerIndex < 0 || layerIndex >= runtimeAnimatorController.layers.Length)
            {
                Debug.LogError("Invalid Layer Index '" + layerIndex + "'");
                return;
            }
            Weights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            // An unset weight reads as 0 here, even for the base layer, which Unity always reports
            // as 1.
            return Weights.TryGetValue(layerIndex, out float w) ? w : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored: every layer reports the one playing clip, unlike Unity,
            // where each layer has its own state.
            float normalized = playing == null ? 1 : playing.length <= 0 ? 1 : stateTime / playing.length;
            return new AnimatorStateInfo { stateName = stateName, normalizedTime = normalized };
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public Bounds bounds;
        [NonSerialized] bool instanced;

        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Sprites/Default")) : new Material(sharedMaterial);
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    /// <summary>Emits for its duration (game time) after Play, unless stopped or its emission is off.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        bool emissionEnabled = true;
        [NonSerialized] float playedAt = float.NegativeInfinity;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule { system = this }; }
        }

        public void Play()
        {
            playedAt = Time.time;
        }

        public void Stop()
        {
            playedAt = float.NegativeInfinity;
        }

        public bool isEmitting
        {
            // There is no looping in this stub: emission ends once duration has passed after Play,
            // while a looping Unity system keeps emitting.
            get { return emissionEnabled && Time.time < playedAt + duration; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip != null)
            {
                // isPlaying stays false for a clip that doesn't loop, unlike Unity, where it is
                // true until the clip ends.
                playing = loop;
                Engine.Event("sound " + clip.name);
            }
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
