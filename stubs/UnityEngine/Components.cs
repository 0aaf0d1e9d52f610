// Stand-in for the Unity engine: the engine's components and assets as plain data; no physics, rendering or sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool isKinematic { get; set; }
    }

    public class WheelCollider : Component
    {
        public float rpm { get; set; }
        public float steerAngle { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
    }

    public class AnimationState
    {
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    public class Animation : Component
    {
        public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return states.TryGetValue(name, out state) ? state : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            // The clip argument is ignored and only a state of that name is added, unlike Unity,
            // which stores the clip under that name.
            states[newName] = new AnimationState();
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public float time { get; set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// Settable here, unlike Unity, where Camera.main is read-only and finds the enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get; set; }

        public float fieldOfView { get; set; } = 60f;

        // The stand-in has no projection: the ray only starts at the camera.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = transform.position };
        }
    }

    public class Material
    {
        public Color color { get; set; }
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; private set; }
    }
}
