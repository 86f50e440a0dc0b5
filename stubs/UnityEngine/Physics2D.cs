// Stand-in for part of the Unity engine: 2D physics, plain. Collider2D, BoxCollider2D and
// CircleCollider2D as axis-aligned shapes (position, center and size scaled by the lossy scale,
// rotation ignored), Rigidbody2D, Physics2D (gravity, raycasts, the layer collision matrix and the
// fixed step that moves bodies, with Unity's default ground friction, and sends OnCollision*2D /
// OnTrigger*2D), RaycastHit2D, Collision2D and ContactPoint2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The world shape of a collider: a box (half extents) rounded by a radius; a box collider has
    // radius 0, a circle collider has half extents 0.
    internal struct Shape2D
    {
        public Vector2 center;
        public Vector2 half;
        public float radius;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // The Rigidbody2D on this object or on the nearest parent that has one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D shape = GetShape();
                Vector3 center = new Vector3(shape.center.x, shape.center.y, transform.position.z);
                Vector3 size = new Vector3(2f * (shape.half.x + shape.radius), 2f * (shape.half.y + shape.radius), 0f);
                return new Bounds(center, size);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return false;
            Shape2D shape = GetShape();
            return Physics2D.Inside(point - shape.center, shape.half, shape.radius);
        }

        internal abstract Shape2D GetShape();

        // A disabled collider leaves the world at once: its pairs end, so enabling it again
        // starts them anew (ChackerAnchor turns its collider off and on to be entered again).
        internal override void OnEnabledChanged()
        {
            if (!enabled)
                Physics2D.Forget(this);
        }

        // Unity 4 calls the offset "center"; it turns with the scale's sign, the size does not.
        internal Vector2 WorldCenter(Vector2 offset)
        {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            return new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 center { get; set; }

        internal override Shape2D GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Shape2D shape;
            shape.center = WorldCenter(center);
            shape.half = new Vector2(Mathf.Abs(size.x * scale.x) * 0.5f, Mathf.Abs(size.y * scale.y) * 0.5f);
            shape.radius = 0f;
            return shape;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        public Vector2 center { get; set; }

        internal override Shape2D GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Shape2D shape;
            shape.center = WorldCenter(center);
            shape.half = Vector2.zero;
            shape.radius = Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            return shape;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        // Kept for the host; bodies do not push each other here, so it changes nothing.
        public float mass { get; set; } = 1f;
    }

    public struct ContactPoint2D
    {
        Vector2 m_Point;
        Vector2 m_Normal;

        internal ContactPoint2D(Vector2 point, Vector2 normal)
        {
            m_Point = point;
            m_Normal = normal;
        }

        public Vector2 point { get { return m_Point; } }
        // Points from the other collider into the one that receives the message.
        public Vector2 normal { get { return m_Normal; } }
    }

    public sealed class Collision2D
    {
        readonly Collider2D m_Collider;
        readonly ContactPoint2D[] m_Contacts;

        internal Collision2D(Collider2D other, ContactPoint2D[] contacts)
        {
            m_Collider = other;
            m_Contacts = contacts;
        }

        public Collider2D collider { get { return m_Collider; } }
        public Rigidbody2D rigidbody { get { return m_Collider.attachedRigidbody; } }
        public ContactPoint2D[] contacts { get { return m_Contacts; } }

        // As in Unity: the other rigidbody's object when there is one, else the other collider's.
        public GameObject gameObject
        {
            get
            {
                Rigidbody2D body = rigidbody;
                return body != null ? body.gameObject : m_Collider.gameObject;
            }
        }
    }

    public struct RaycastHit2D
    {
        Collider2D m_Collider;
        Vector2 m_Point;
        Vector2 m_Normal;
        float m_Distance;
        float m_Fraction;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
        {
            m_Collider = collider;
            m_Point = point;
            m_Normal = normal;
            m_Distance = distance;
            m_Fraction = fraction;
        }

        public Collider2D collider { get { return m_Collider; } }
        public Vector2 point { get { return m_Point; } }
        public Vector2 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        public float fraction { get { return m_Fraction; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.m_Collider != null;
        }
    }

    public sealed class Physics2D
    {
        // Unity's default mask for queries: every layer but "Ignore Raycast" (2).
        const int DefaultRaycastLayers = ~(1 << 2);
        // Overlaps this small count as touching: a body resting on the ground can still walk.
        const float Skin = 1e-4f;
        // A contact lasts while the two shapes stay this close.
        const float TouchDistance = 1e-3f;

        static Vector2 s_Gravity = new Vector2(0f, -9.81f);
        static readonly int[] s_IgnoredLayers = new int[32];
        static List<Pair> s_Contacts = new List<Pair>();
        static List<Pair> s_Triggers = new List<Pair>();
        static readonly List<KeyValuePair<Pair, bool>> s_Ended = new List<KeyValuePair<Pair, bool>>();

        // A fresh world for Player.Reset: no pairs, every layer colliding.
        internal static void Reset()
        {
            s_Contacts.Clear();
            s_Triggers.Clear();
            s_Ended.Clear();
            Array.Clear(s_IgnoredLayers, 0, s_IgnoredLayers.Length);
        }

        public static Vector2 gravity
        {
            get { return s_Gravity; }
            set { s_Gravity = value; }
        }

        // The project's layer collision matrix; by default every layer collides with every layer.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            if (ignore)
            {
                s_IgnoredLayers[layer1] |= 1 << layer2;
                s_IgnoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                s_IgnoredLayers[layer1] &= ~(1 << layer2);
                s_IgnoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1);
            CheckLayer(layer2);
            return (s_IgnoredLayers[layer1] & (1 << layer2)) != 0;
        }

        static void CheckLayer(int layer)
        {
            if (layer < 0 || layer > 31)
                throw new ArgumentOutOfRangeException("layer", "Layer numbers must be in the range 0 to 31.");
        }

        static bool LayersCollide(int layer1, int layer2)
        {
            return (s_IgnoredLayers[layer1] & (1 << layer2)) == 0;
        }

        #region Raycasts

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        }

        // Every enabled collider (triggers too) on an active object of a layer in the mask that the
        // ray meets within distance, nearest first (ties in creation order). A ray that starts
        // inside a collider hits it at the origin, at distance 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir.x == 0f && dir.y == 0f)
                return hits.ToArray();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled || ((1 << collider.gameObject.layer) & layerMask) == 0)
                    continue;
                float t;
                Vector2 normal;
                if (!RayShape(origin, dir, collider.GetShape(), out t, out normal) || t > distance)
                    continue;
                float fraction = distance > 0f && !float.IsInfinity(distance) ? t / distance : 0f;
                int at = hits.Count;
                while (at > 0 && hits[at - 1].distance > t)
                    at--;
                hits.Insert(at, new RaycastHit2D(collider, origin + dir * t, normal, t, fraction));
            }
            return hits.ToArray();
        }

        // Distance along the unit direction to the shape (a box or a circle), and the normal there.
        static bool RayShape(Vector2 origin, Vector2 dir, Shape2D shape, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = new Vector2(-dir.x, -dir.y);
            Vector2 m = origin - shape.center;
            if (Inside(m, shape.half, shape.radius))
                return true;
            if (shape.radius > 0f)
            {
                float b = Vector2.Dot(m, dir);
                float c = Vector2.Dot(m, m) - shape.radius * shape.radius;
                float disc = b * b - c;
                if (b >= 0f || disc < 0f)
                    return false;
                t = Mathf.Max(-b - Mathf.Sqrt(disc), 0f);
                normal = (m + dir * t).normalized;
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = Get(m, axis), d = Get(dir, axis), h = Get(shape.half, axis);
                if (d == 0f)
                {
                    if (o < -h || o > h)
                        return false;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                float enter = Mathf.Min(t1, t2), exit = Mathf.Max(t1, t2);
                if (enter > near)
                {
                    near = enter;
                    normal = axis == 0 ? new Vector2(d > 0f ? -1f : 1f, 0f) : new Vector2(0f, d > 0f ? -1f : 1f);
                }
                far = Mathf.Min(far, exit);
            }
            if (near > far || near < 0f)
                return false;
            t = near;
            return true;
        }

        #endregion

        #region Shapes

        static float Get(Vector2 v, int axis)
        {
            return axis == 0 ? v.x : v.y;
        }

        static Vector2 Along(int axis, float value)
        {
            return axis == 0 ? new Vector2(value, 0f) : new Vector2(0f, value);
        }

        // Whether a point at rel from the center lies strictly inside a box of half extents half
        // rounded by radius (two shapes overlap when the offset between their centers lies inside
        // the sum of their halves and radii).
        internal static bool Inside(Vector2 rel, Vector2 half, float radius)
        {
            float qx = Mathf.Abs(rel.x) - half.x, qy = Mathf.Abs(rel.y) - half.y;
            if (qx < 0f && qy < 0f)
                return true;
            float dx = Mathf.Max(qx, 0f), dy = Mathf.Max(qy, 0f);
            return dx * dx + dy * dy < radius * radius;
        }

        static bool Overlap(Shape2D a, Shape2D b, float margin)
        {
            return Inside(b.center - a.center, a.half + b.half, a.radius + b.radius + margin);
        }

        // Shape a moves along axis by move toward shape b: when b is in the way, move is cut to the
        // distance at which they touch (0 when they already touch) and true is returned. Shapes that
        // already overlap deeply block only along their axis of least penetration.
        static bool Sweep(Shape2D a, Shape2D b, int axis, ref float move)
        {
            Vector2 rel = b.center - a.center;
            Vector2 half = a.half + b.half;
            float radius = a.radius + b.radius;
            float across = Mathf.Abs(Get(rel, 1 - axis));
            float penAcross = Get(half, 1 - axis) + radius - across;
            if (penAcross <= Skin || Get(rel, axis) * move <= 0f)
                return false;
            float reach = Get(half, axis) + radius;
            float corner = across - Get(half, 1 - axis);
            if (corner > 0f)
                reach = Get(half, axis) + Mathf.Sqrt(radius * radius - corner * corner);
            float penAlong = reach - Mathf.Abs(Get(rel, axis));
            if (penAlong > Skin && penAlong >= penAcross)
                return false;
            float gap = Mathf.Max(-penAlong, 0f);
            if (gap >= Mathf.Abs(move))
                return false;
            move = move > 0f ? gap : -gap;
            return true;
        }

        // On the mover's leading face, at the middle of the two shapes' common extent across it.
        static Vector2 ContactPoint(Shape2D mover, Shape2D other, int axis, float move)
        {
            float face = Get(mover.center, axis) + (move > 0f ? 1f : -1f) * (Get(mover.half, axis) + mover.radius);
            int across = 1 - axis;
            float low = Mathf.Max(Get(mover.center, across) - Get(mover.half, across) - mover.radius,
                Get(other.center, across) - Get(other.half, across) - other.radius);
            float high = Mathf.Min(Get(mover.center, across) + Get(mover.half, across) + mover.radius,
                Get(other.center, across) + Get(other.half, across) + other.radius);
            return Along(axis, face) + Along(across, (low + high) * 0.5f);
        }

        #endregion

        #region Fixed step

        // An enabled collider on an active object, as it is during this step.
        class Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Shape2D shape;
            public int layer;
            public bool solid;
        }

        // Two colliders in contact (points with normals into a) or overlapping as triggers.
        class Pair
        {
            public Collider2D a;
            public Collider2D b;
            public List<ContactPoint2D> points = new List<ContactPoint2D>();
        }

        struct Hit
        {
            public Entry mover;
            public Entry other;
            public float move;
        }

        // Run by the player once per fixed step, right after FixedUpdate.
        internal static void FixedStep(float dt)
        {
            List<Entry> entries = new List<Entry>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (!collider.enabled)
                    continue;
                Entry entry = new Entry();
                entry.collider = collider;
                entry.body = collider.attachedRigidbody;
                entry.shape = collider.GetShape();
                entry.layer = collider.gameObject.layer;
                entry.solid = !collider.isTrigger;
                entries.Add(entry);
            }

            List<Pair> contacts = new List<Pair>();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                    Move(body, dt, entries, contacts);
            }
            KeepTouching(entries, contacts);
            List<Pair> triggers = FindTriggers(entries);

            List<Pair> lastContacts = s_Contacts, lastTriggers = s_Triggers;
            s_Contacts = contacts;
            s_Triggers = triggers;
            SendEnded();
            SendCollisions(contacts, lastContacts);
            SendTriggers(triggers, lastTriggers);
        }

        // Gravity, then the move along x and then along y, each cut at the first solid collider in
        // the way; a cut move stops the velocity along that axis and puts the pair in contact. A
        // body that rests on a collider below then loses horizontal speed to Unity's default
        // friction (0.4), never past zero.
        static void Move(Rigidbody2D body, float dt, List<Entry> entries, List<Pair> contacts)
        {
            const float Friction = 0.4f;
            Vector2 velocity = body.velocity + gravity * (body.gravityScale * dt);
            Vector2 moved = Vector2.zero;
            bool resting = false;
            for (int axis = 0; axis < 2; axis++)
            {
                float move = Get(velocity, axis) * dt;
                if (move == 0f)
                    continue;
                List<Hit> hits = new List<Hit>();
                float allowed = move;
                foreach (Entry mover in entries)
                {
                    if (!ReferenceEquals(mover.body, body) || !mover.solid)
                        continue;
                    foreach (Entry other in entries)
                    {
                        if (!other.solid || ReferenceEquals(other.body, body) || !LayersCollide(mover.layer, other.layer))
                            continue;
                        float cut = move;
                        if (!Sweep(mover.shape, other.shape, axis, ref cut))
                            continue;
                        hits.Add(new Hit { mover = mover, other = other, move = cut });
                        if (Mathf.Abs(cut) < Mathf.Abs(allowed))
                            allowed = cut;
                    }
                }
                Vector2 delta = Along(axis, allowed);
                foreach (Entry entry in entries)
                {
                    if (ReferenceEquals(entry.body, body))
                        entry.shape.center = entry.shape.center + delta;
                }
                moved = moved + delta;
                foreach (Hit hit in hits)
                {
                    if (Mathf.Abs(hit.move) > Mathf.Abs(allowed) + Skin)
                        continue;
                    Vector2 normal = Along(axis, move > 0f ? -1f : 1f);
                    AddContact(contacts, hit.mover.collider, hit.other.collider,
                        new ContactPoint2D(ContactPoint(hit.mover.shape, hit.other.shape, axis, move), normal));
                    velocity = axis == 0 ? new Vector2(0f, velocity.y) : new Vector2(velocity.x, 0f);
                    resting |= axis == 1 && move < 0f;
                }
            }
            if (resting)
                velocity.x = Mathf.Sign(velocity.x) * Mathf.Max(Mathf.Abs(velocity.x) - Friction * gravity.magnitude * dt, 0f);
            body.velocity = velocity;
            if (moved.x != 0f || moved.y != 0f)
            {
                Vector3 position = body.transform.position;
                body.transform.position = new Vector3(position.x + moved.x, position.y + moved.y, position.z);
            }
        }

        static void AddContact(List<Pair> contacts, Collider2D mover, Collider2D other, ContactPoint2D point)
        {
            Pair pair = Find(contacts, mover, other);
            if (pair == null)
            {
                pair = new Pair { a = mover, b = other };
                contacts.Add(pair);
            }
            pair.points.Add(ReferenceEquals(pair.a, mover) ? point : Flip(point));
        }

        // A contact of the last step that was not renewed by a move lasts while the two solid
        // colliders still touch and one of them is on a moving (non-kinematic) body.
        static void KeepTouching(List<Entry> entries, List<Pair> contacts)
        {
            foreach (Pair last in s_Contacts)
            {
                if (Find(contacts, last.a, last.b) != null)
                    continue;
                Entry a = Find(entries, last.a), b = Find(entries, last.b);
                if (a == null || b == null || !a.solid || !b.solid || ReferenceEquals(a.body, b.body)
                    || !LayersCollide(a.layer, b.layer) || !(IsMoving(a.body) || IsMoving(b.body))
                    || !Overlap(a.shape, b.shape, TouchDistance))
                    continue;
                Pair kept = new Pair { a = last.a, b = last.b };
                kept.points.AddRange(last.points);
                contacts.Add(kept);
            }
        }

        static bool IsMoving(Rigidbody2D body)
        {
            return body != null && !body.isKinematic;
        }

        // Overlapping pairs with a trigger on one side and a rigidbody on one side, in creation order.
        static List<Pair> FindTriggers(List<Entry> entries)
        {
            List<Pair> pairs = new List<Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                if (a.body == null)
                    continue;
                for (int j = 0; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (j == i || (b.body != null && j < i) || ReferenceEquals(a.body, b.body))
                        continue;
                    if ((a.solid && b.solid) || !LayersCollide(a.layer, b.layer) || !Overlap(a.shape, b.shape, 0f))
                        continue;
                    pairs.Add(i < j ? new Pair { a = a.collider, b = b.collider } : new Pair { a = b.collider, b = a.collider });
                }
            }
            return pairs;
        }

        static void SendCollisions(List<Pair> now, List<Pair> last)
        {
            foreach (Pair pair in now)
                SendCollision(pair, Find(last, pair.a, pair.b) != null ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            foreach (Pair pair in last)
            {
                if (Find(now, pair.a, pair.b) == null)
                    SendCollision(pair, "OnCollisionExit2D");
            }
        }

        static void SendCollision(Pair pair, string message)
        {
            ContactPoint2D[] intoA = pair.points.ToArray();
            ContactPoint2D[] intoB = new ContactPoint2D[intoA.Length];
            for (int i = 0; i < intoA.Length; i++)
                intoB[i] = Flip(intoA[i]);
            Send(pair.a, message, new Collision2D(pair.b, intoA));
            Send(pair.b, message, new Collision2D(pair.a, intoB));
        }

        internal static void Forget(Collider2D collider)
        {
            foreach (List<Pair> pairs in new[] { s_Contacts, s_Triggers })
            {
                foreach (Pair pair in pairs.ToArray())
                {
                    if (ReferenceEquals(pair.a, collider) || ReferenceEquals(pair.b, collider))
                    {
                        pairs.Remove(pair);
                        s_Ended.Add(new KeyValuePair<Pair, bool>(pair, pairs == s_Triggers));
                    }
                }
            }
        }

        // Pairs ended by a disabled collider, told before this step's new contacts.
        static void SendEnded()
        {
            KeyValuePair<Pair, bool>[] ended = s_Ended.ToArray();
            s_Ended.Clear();
            foreach (KeyValuePair<Pair, bool> end in ended)
            {
                if (!end.Value)
                    SendCollision(end.Key, "OnCollisionExit2D");
                else
                {
                    Send(end.Key.a, "OnTriggerExit2D", end.Key.b);
                    Send(end.Key.b, "OnTriggerExit2D", end.Key.a);
                }
            }
        }

        static void SendTriggers(List<Pair> now, List<Pair> last)
        {
            foreach (Pair pair in now)
            {
                string message = Find(last, pair.a, pair.b) != null ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair.a, message, pair.b);
                Send(pair.b, message, pair.a);
            }
            foreach (Pair pair in last)
            {
                if (Find(now, pair.a, pair.b) != null)
                    continue;
                Send(pair.a, "OnTriggerExit2D", pair.b);
                Send(pair.b, "OnTriggerExit2D", pair.a);
            }
        }

        // To the scripts on the collider's object and, when different, on its rigidbody's object.
        // A destroyed collider is told nothing.
        static void Send(Collider2D side, string message, object argument)
        {
            if (!side)
                return;
            GameObject own = side.gameObject;
            Player.SendMessageToObject(own, message, argument);
            Rigidbody2D body = side.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, own))
                Player.SendMessageToObject(body.gameObject, message, argument);
        }

        static ContactPoint2D Flip(ContactPoint2D point)
        {
            return new ContactPoint2D(point.point, new Vector2(-point.normal.x, -point.normal.y));
        }

        static Pair Find(List<Pair> pairs, Collider2D a, Collider2D b)
        {
            foreach (Pair pair in pairs)
            {
                if ((ReferenceEquals(pair.a, a) && ReferenceEquals(pair.b, b)) || (ReferenceEquals(pair.a, b) && ReferenceEquals(pair.b, a)))
                    return pair;
            }
            return null;
        }

        static Entry Find(List<Entry> entries, Collider2D collider)
        {
            foreach (Entry entry in entries)
            {
                if (ReferenceEquals(entry.collider, collider))
                    return entry;
            }
            return null;
        }

        #endregion
    }
}
