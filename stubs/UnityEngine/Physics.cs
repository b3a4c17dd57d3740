// Stand-in for the Unity engine (not Unity's code): plain 2D physics. No motion is simulated: bodies keep what the
// scripts set; colliders are boxes that raycasts find and that get contact messages where they overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public RigidbodyType2D bodyType;
    }

    /// <summary>A box of size around the object's position plus offset, scaled, not rotated.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }

        internal Vector2 center => transform.TransformPoint(offset);
        internal Vector2 extents => Vector3.Scale(transform.boxScale, size) / 2;
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => (collider.attachedRigidbody as Component ?? collider).gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5
        };

        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        /// <summary>Built-in layers keep Unity's numbers; any other name takes the next free user layer on first use.</summary>
        public static int NameToLayer(string name)
        {
            // An unknown name gets a new layer here instead of Unity's -1 for a name not set in
            // the project: with only the five built-ins stored, the first gets 8 + 5 - 5 = 8, and
            // the next gets 8 + 6 - 5 = 9.
            if (!layers.TryGetValue(name, out int n)) layers[name] = n = 8 + layers.Count - 5;
            return n;
        }

    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The layer collision matrix, as the project settings give it.</summary>
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static List<Collider2D> Live() =>
            Engine.components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.live).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = default;
            direction = direction.normalized;
            foreach (Collider2D c in Live().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 min = c.center - c.extents, max = c.center + c.extents;
                float enter = 0, exit = distance;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit)) continue;
                if (!Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit)) continue;
                if (best.collider == null || enter < best.distance) best = new RaycastHit2D { collider = c, distance = enter };
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.center - b.center, e = a.extents + b.extents;
            return Math.Abs(d.x) <= e.x + 1e-4f && Math.Abs(d.y) <= e.y + 1e-4f;
        }

        /// <summary>After each frame's updates: Enter on the first frame of an overlap, Stay after.</summary>
        internal static void Contacts()
        {
            List<Collider2D> all = Live();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            for (int j = i + 1; j < all.Count; j++)
            {
                Collider2D a = all[i], b = all[j];
                Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (ra == rb || ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || !Overlap(a, b)) continue;
                now.Add((a, b));
                string message = (a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") +
                                 (touching.Contains((a, b)) ? "Stay2D" : "Enter2D");
                Send(a, b, message);
                Send(b, a, message);
            }
            // Pairs that stopped overlapping are simply left out of the new set, so no Exit2D
            // message is ever sent, whereas Unity calls OnCollisionExit2D or OnTriggerExit2D.
            touching = now;
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (!self.gameObject.live || !other.gameObject.live) return;
            object arg = message.StartsWith("OnTrigger") ? other : new Collision2D { collider = other };
            self.gameObject.SendMessage(message, arg);
            GameObject body = self.attachedRigidbody?.gameObject;
            if (body != null && body != self.gameObject) body.SendMessage(message, arg);
        }
    }
}
