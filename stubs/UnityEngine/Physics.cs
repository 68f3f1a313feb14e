// Stand-in for Unity's camera and physics: Camera rays, axis-aligned box colliders, Rigidbody motion, raycasts, contact and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // Half the view's height at the given depth.
        float HalfHeight(float depth) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360) * depth;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z), aspect = (float)Screen.width / Screen.height;
            return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            p.z = 0;
            var origin = ScreenToWorldPoint(p);
            p.z = 1;
            return new Ray(origin, ScreenToWorldPoint(p) - origin);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
        /// <summary>
        /// Torque is divided by mass rather than by an inertia tensor as in Unity, and Step never
        /// turns the body by angularVelocity.
        /// </summary>
        public void AddTorque(float x, float y, float z, ForceMode mode) => angularVelocity += new Vector3(x, y, z) / mass;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // The world box: the transformed center and the scaled size, axis-aligned.
        internal (Vector3 min, Vector3 max) Bounds()
        {
            var c = transform.TransformPoint(center);
            // The transform's rotation moves only the center; the box itself is never turned,
            // while Unity's BoxCollider turns with its object.
            var s = Vector3.Scale(transform.lossyScale, size) / 2;
            var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            return (c - half, c + half);
        }

        internal Rigidbody Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> Contacts = new HashSet<(BoxCollider, BoxCollider)>();
        const float Gravity = -9.81f;

        static BoxCollider[] Colliders() => Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Intersect(ray, c, out var distance, out var axis, out var face) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    found = true;
                    var point = ray.origin + ray.direction * distance;
                    point[axis] = face;
                    var normal = new Vector3();
                    normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
                    hitInfo = new RaycastHit { point = point, normal = normal, collider = c };
                }
            return found;
        }

        // Slab test: the distance to where the ray enters the box, the axis of the face it enters by, and that face's coordinate.
        static bool Intersect(Ray ray, BoxCollider c, out float near, out int axis, out float face)
        {
            var (min, max) = c.Bounds();
            float far = float.PositiveInfinity;
            // A ray starting inside a box hits it at distance 0 here; Unity's Raycast does not
            // report a collider that contains the ray's origin.
            near = 0;
            axis = 1;
            face = ray.origin.y;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-7f)
                {
                    if (o < min[i] || o > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                float enter = Math.Min(t1, t2), exit = Math.Max(t1, t2);
                if (enter > near)
                {
                    near = enter;
                    axis = i;
                    face = d > 0 ? min[i] : max[i];
                }
                far = Math.Min(far, exit);
                if (near > far) return false;
            }
            return true;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] || b.min[i] > a.max[i]) return false;
            return true;
        }

        // Moves the bodies, then sends the contacts that began (and the triggers that stay or end) to each collider's GameObject.
        internal static void Step(float deltaTime)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity) body.velocity.y += Gravity * deltaTime;
                body.transform.position += body.velocity * deltaTime;
            }
            var colliders = Colliders();
            var boxes = colliders.Select(c => c.Bounds()).ToArray();
            var bodies = colliders.Select(c => c.Body).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == rb || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    bool began = !Contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage(began ? "OnTriggerEnter" : "OnTriggerStay", b);
                        b.gameObject.SendMessage(began ? "OnTriggerEnter" : "OnTriggerStay", a);
                        continue;
                    }
                    // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    if (began)
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                    // Two overlapping bodies are not separated here; only a body meeting a
                    // collider without one is pushed out, while Unity also resolves contacts
                    // between bodies.
                    var pushed = ra == null ? rb : rb == null ? ra : null;
                    if (pushed == null) continue;
                    PushOut(pushed, boxes[pushed == ra ? i : j], boxes[pushed == ra ? j : i]);
                    for (int k = 0; k < colliders.Length; k++)
                        if (bodies[k] == pushed) boxes[k] = colliders[k].Bounds();
                }
            foreach (var (a, b) in Contacts)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a != null && b != null)
                {
                    a.gameObject.SendMessage("OnTriggerExit", b);
                    b.gameObject.SendMessage("OnTriggerExit", a);
                }
            Contacts.Clear();
            Contacts.UnionWith(now);
        }

        // A body that meets a collider without one is moved out the shortest way and stops moving into it.
        static void PushOut(Rigidbody body, (Vector3 min, Vector3 max) mover, (Vector3 min, Vector3 max) wall)
        {
            var (min, max) = mover;
            var (wmin, wmax) = wall;
            int axis = 0;
            float best = float.PositiveInfinity, shift = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = wmax[i] - min[i], down = max[i] - wmin[i];
                if (Math.Min(up, down) < best)
                {
                    best = Math.Min(up, down);
                    axis = i;
                    shift = up < down ? up : -down;
                }
            }
            var move = new Vector3();
            move[axis] = shift;
            body.transform.position += move;
            if (body.velocity[axis] * shift < 0) body.velocity[axis] = 0;
        }
    }
}
