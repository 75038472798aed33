// Stand-in for Unity's physics, audio, animation and rendering components (UnityEngine) and its UI
// (UnityEngine.UI): a plain replacement with the members the game's scripts call. There is no
// physics simulation and no rendering: bodies move only when code or the host moves them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit against every enabled collider on an active object whose layer is in
        /// the mask. A collider is the box at its object's position sized by its localScale; a ray
        /// that starts inside a box does not hit it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            foreach (Collider c in Host.components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 center = c.transform.position, size = c.transform.localScale;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
                float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && near > 0 && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>
    /// Built by the host: the other object, the relative velocity and the contact point.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public Collision(GameObject other, Vector3 relativeVelocity, Vector3 point)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }

    public class Collider : Behaviour
    {
    }

    public class WheelCollider : Collider
    {
        public float brakeTorque;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool detectCollisions = true;

        public void AddRelativeForce(Vector3 force)
        {
            // The velocity changes at once here, by force times fixedDeltaTime over mass; Unity
            // applies the force in its next physics step.
            velocity += transform.rotation * force * Time.fixedDeltaTime / mass;
        }
    }

    public class CharacterJoint : Component
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

        /// <summary>
        /// Lists the set parameters here, unlike Unity, whose ToString gives the object's name and
        /// type.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Host.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera") && c.gameObject.activeInHierarchy); } }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// isPlaying stays true once Play is called, unlike Unity, where it turns false when the
        /// clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public Transform rectTransform { get { return transform; } }
    }

    public class Slider : Component
    {
        /// <summary>
        /// Any value is kept here, unlike Unity, which clamps it between minValue and maxValue (0
        /// to 1 by default).
        /// </summary>
        public float value;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
