// Stand-in for the Unity engine: plain physics written from the game's calls. Colliders are boxes,
// spheres and capsules tested by their world bounds; each fixed step raises OnTriggerEnter/Stay/Exit
// where a trigger overlaps another collider; rigidbodies fall and land on solid colliders;
// CharacterController.Move moves the transform and lands on solid colliders. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Does all collision on axis-aligned world bounds. Colliders gathers the enabled colliders on
    /// active objects, and GroundBelow finds the highest solid top under a collider's centre for
    /// landing. Step first integrates rigidbodies and then compares the overlapping trigger pairs
    /// against the previous step's set to choose Enter, Stay or Exit messages. Raycasts and casts
    /// test each collider's bounds in turn.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126 }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }
        /// <summary>A ray that starts inside the collider does not hit it.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            float d;
            hitInfo = new RaycastHit();
            if (bounds.Contains(ray.origin) || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            // The normal is always the reversed ray direction, not the surface normal that Unity
            // reports.
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            return true;
        }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        /// <summary>
        /// direction is ignored: the height always lies along local Y, whereas Unity lays it along
        /// X, Y or Z.
        /// </summary>
        internal override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        internal override Bounds LocalBounds { get { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds; } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f, slopeLimit = 45f, stepOffset = 0.3f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        internal override Bounds LocalBounds { get { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); } }

        /// <summary>
        /// Only landing from above is handled. Motion is never blocked sideways or from above,
        /// slopeLimit is unused and OnControllerColliderHit is never sent, unlike Unity.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 before = transform.position;
            float feet = bounds.min.y;
            transform.position = before + motion;
            float ground;
            isGrounded = Physics.GroundBelow(this, feet + stepOffset, out ground) && bounds.min.y <= ground + 0.01f;
            if (isGrounded) transform.position += Vector3.up * (ground - bounds.min.y);
            velocity = Time.deltaTime > 0f ? (transform.position - before) / Time.deltaTime : Vector3.zero;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }
        /// <summary>
        /// The y part of speed is kept here, whereas Unity's SimpleMove ignores it.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move((speed + Physics.gravity) * Time.deltaTime); return isGrounded; }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public CharacterController controller { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
        public float mass = 1f, drag, angularDrag = 0.05f, sleepVelocity, sleepAngularVelocity;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }

        /// <summary>
        /// constraints and freezeRotation are not applied and no OnCollision messages are sent,
        /// unlike Unity; a body only stops when it lands on a solid collider below.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (isKinematic || GetComponent<CharacterController>() != null || !gameObject.activeInHierarchy) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            Collider own = GetComponent<Collider>();
            float centre = own != null ? own.bounds.center.y + 0.01f : 0f;
            transform.position += velocity * dt;
            float ground;
            if (useGravity && own != null && !own.isTrigger && velocity.y <= 0f && Physics.GroundBelow(own, centre, out ground) && own.bounds.min.y < ground)
            {
                transform.position += Vector3.up * (ground - own.bounds.min.y);
                velocity = Vector3.zero;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        internal static readonly List<string> s_layerNames = new List<string>();
        static readonly HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(int, int)> s_ignoredLayers = new HashSet<(int, int)>();

        /// <summary>The project's layer collision matrix: colliders on these two layers never touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_ignoredLayers.Add((layer1, layer2)); s_ignoredLayers.Add((layer2, layer1)); }
            else { s_ignoredLayers.Remove((layer1, layer2)); s_ignoredLayers.Remove((layer2, layer1)); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignoredLayers.Contains((layer1, layer2)); }

        internal static IEnumerable<Collider> Colliders()
        {
            return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled);
        }

        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) { s_ignored.Add((a, b)); s_ignored.Add((b, a)); }
            else { s_ignored.Remove((a, b)); s_ignored.Remove((b, a)); }
        }

        internal static void Reset() { s_ignored.Clear(); s_touching.Clear(); s_ignoredLayers.Clear(); }

        internal static bool GroundBelow(Collider self, float fromY, out float ground)
        {
            Bounds b = self.bounds;
            ground = float.NegativeInfinity;
            foreach (Collider c in Colliders())
            {
                if (c == self || c.isTrigger || c.transform.IsChildOf(self.transform) || s_ignored.Contains((self, c)) || c is CharacterController) continue;
                Bounds o = c.bounds;
                if (b.center.x < o.min.x || b.center.x > o.max.x || b.center.z < o.min.z || b.center.z > o.max.z) continue;
                if (o.max.y <= fromY + 1e-4f && o.max.y > ground) ground = o.max.y;
            }
            return !float.IsNegativeInfinity(ground);
        }

        internal static void Step()
        {
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.Integrate(Time.fixedDeltaTime);
            List<Collider> all = Colliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Unlike Unity, neither collider needs a Rigidbody for trigger messages to
                    // fire.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || s_ignored.Contains((a, b)) || s_ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now) Send(p, s_touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in s_touching.Where(p => !now.Contains(p)).ToList())
                if (p.Item1 && p.Item2 && p.Item1.enabled && p.Item2.enabled) Send(p, "OnTriggerExit");
            s_touching = now;
        }

        static void Send((Collider, Collider) pair, string message)
        {
            if (pair.Item1 && pair.Item1.gameObject.activeInHierarchy) pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (pair.Item2 && pair.Item2.gameObject.activeInHierarchy) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray(origin, direction);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                RaycastHit hit;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            // Hits are sorted nearest first, whereas Unity's RaycastAll gives no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The capsule is tested as its centre line widened by its radius; colliders it
        /// already overlaps at the start are not hit.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray((point1 + point2) * 0.5f, direction);
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                b.extents += Vector3.one * radius + new Vector3(0, Mathf.Abs(point1.y - point2.y) * 0.5f, 0);
                float d;
                if (!b.Contains(ray.origin) && b.IntersectRay(ray, out d) && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status;
        public void ClearCorners() { corners = new Vector3[0]; }
    }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    /// <summary>No navigation mesh: every path is the straight line between its ends.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, radius = 0.5f, acceleration = 8f, angularSpeed = 120f;
        public bool updatePosition = true, updateRotation = true;
        public Vector3 destination;
        /// <summary>
        /// Only stores the target: the agent never moves, and unlike Unity no path is computed.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// Returns no planes, whereas Unity returns six for the camera's frustum.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera) { return new Plane[0]; }
        /// <summary>No frustum: everything is seen.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) { return true; }
    }
}
