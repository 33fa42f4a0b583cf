// Stand-in for Unity physics: box colliders and character controllers as axis-aligned boxes, raycasts,
// trigger enter/stay/exit each fixed step, character controller moves blocked by solid boxes, and
// rigidbodies that fall under gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;

        internal (Vector3 min, Vector3 max) Box(Vector3 offset = default)
        {
            var s = transform.lossyScale;
            // The box always stays axis-aligned and ignores the transform's rotation, unlike
            // Unity, whose colliders turn with their object; a character controller is treated as
            // a box too, not as Unity's capsule.
            var half = new Vector3(Mathf.Abs(LocalSize.x * s.x), Mathf.Abs(LocalSize.y * s.y), Mathf.Abs(LocalSize.z * s.z)) / 2f;
            var c = transform.position + Vector3.Scale(s, LocalCenter) + offset;
            return (c - half, c + half);
        }

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(radius * 2, height, radius * 2);

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live)
            {
                velocity = Vector3.zero;
                return CollisionFlags.None;
            }
            var start = transform.position;
            var hit = Physics.Sweep(this, motion);
            // Any blocking hit during a downward move counts as grounded here, even one from the
            // side, unlike Unity, which grounds only on contact below.
            isGrounded = hit != null && motion.y < 0;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            if (hit != null)
                Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = hit, moveDirection = motion.normalized });
            // Every hit is reported as Sides here, unlike Unity, which sets Below, Above or Sides
            // from where the contact lies.
            return hit == null ? CollisionFlags.None : CollisionFlags.Sides;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else velocity += force / (mode == ForceMode.Force ? mass : 1f) * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static IEnumerable<Collider> Colliders() => Engine.Live<Collider>().Where(c => c.Live);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            hit = RaycastAll(origin, direction, maxDistance).FirstOrDefault();
            return hit.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            // Raycasts here always skip triggers, unlike Unity, where triggers are hit by default
            // unless the project setting or query option says otherwise.
            foreach (var c in Colliders().Where(c => !c.isTrigger))
            {
                var d = Intersect(c.Box(), origin, dir);
                if (d.HasValue && d.Value <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d.Value, point = origin + dir * d.Value });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static float? Intersect((Vector3 min, Vector3 max) b, Vector3 o, Vector3 d)
        {
            float[] mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return null;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far || near < 0) return null;
            return near;
        }

        internal static Collider Sweep(Collider self, Vector3 motion)
        {
            Collider blocked = null;
            var solids = Colliders().Where(c => !c.isTrigger && c.gameObject != self.gameObject).ToList();
            foreach (var axis in new[] { new Vector3(motion.x, 0, 0), new Vector3(0, motion.y, 0), new Vector3(0, 0, motion.z) })
            {
                if (axis == Vector3.zero) continue;
                var before = self.Box();
                var after = self.Box(axis);
                var hit = solids.FirstOrDefault(c => Collider.Overlap(after, c.Box()) && !Collider.Overlap(before, c.Box()));
                if (hit != null) blocked = hit;
                else self.transform.position += axis;
            }
            return blocked;
        }

        internal static void FixedStep(float dt)
        {
            foreach (var rb in Engine.Live<Rigidbody>().Where(r => !r.isKinematic && r.gameObject.activeInHierarchy).ToList())
            {
                if (rb.useGravity) rb.velocity += gravity * dt;
                var col = rb.GetComponent<Collider>();
                if (col != null && col.Live) Sweep(col, rb.velocity * dt);
                else rb.transform.position += rb.velocity * dt;
            }
            var all = Colliders().ToList();
            var boxes = all.ToDictionary(c => c, c => c.Box());
            var moving = all.Where(c => c is CharacterController || c.attachedRigidbody != null).ToHashSet();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in all.Where(c => c.isTrigger))
                foreach (var o in all)
                {
                    if (o == t || o.gameObject == t.gameObject || (o.isTrigger && now.Contains((o, t)))) continue;
                    if (!moving.Contains(t) && !moving.Contains(o)) continue;
                    if (Collider.Overlap(boxes[t], boxes[o])) now.Add((t, o));
                }
            foreach (var (t, o) in now)
            {
                var message = contacts.Contains((t, o)) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendToObject(t.gameObject, message, o);
                Engine.SendToObject(o.gameObject, message, t);
            }
            foreach (var (t, o) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if (!t.Live || !o.Live) continue;
                Engine.SendToObject(t.gameObject, "OnTriggerExit", o);
                Engine.SendToObject(o.gameObject, "OnTriggerExit", t);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }
}
