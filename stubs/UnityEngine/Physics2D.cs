// Stand-in for the Unity engine: 2D colliders and the trigger callbacks (OnTriggerEnter2D/Stay2D/Exit2D) of overlapping bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(true); } }

        // World-space box of the collider, thin in z as the engine's 2D bounds.
        public Bounds bounds
        {
            get
            {
                Vector3 center = transform.TransformPoint(offset);
                Vector3 scale = transform.lossyScale;
                Vector2 size = LocalSize();
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
            }
        }

        internal virtual Vector2 LocalSize() { return Vector2.zero; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize() { return size; }
    }

    // Plain body: the stand-in moves nothing.
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    // The engine's 2D physics step, reduced to trigger overlaps.
    internal static class Physics2D
    {
        #region Members

        private static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> s_Contacts = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
        // Working lists of each step, kept to spare allocations every frame.
        private static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        private static readonly List<Bounds> s_Bounds = new List<Bounds>();
        private static readonly List<bool> s_Sensitive = new List<bool>();
        private static readonly Dictionary<long, KeyValuePair<Collider2D, Collider2D>> s_Current = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

        #endregion

        #region Internal Methods

        internal static void ResetState() { s_Contacts.Clear(); }

        private static bool Overlaps(Bounds ba, Bounds bb)
        {
            // This compares world boxes built from size and scale without the collider's rotation,
            // so a rotated box is tested as if it were upright. The engine tests the actual
            // rotated shapes.
            return ba.min.x <= bb.max.x && ba.max.x >= bb.min.x && ba.min.y <= bb.max.y && ba.max.y >= bb.min.y;
        }

        // Enter for new overlaps, Stay for lasting ones, Exit for ended ones (also when a collider is turned off).
        internal static void Simulate()
        {
            List<Collider2D> colliders = s_Colliders;
            List<Bounds> bounds = s_Bounds;
            List<bool> sensitive = s_Sensitive;
            colliders.Clear();
            bounds.Clear();
            sensitive.Clear();
            foreach (Component component in EngineLoop.LiveComponents())
            {
                if (component is Collider2D collider && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    colliders.Add(collider);
                    bounds.Add(collider.bounds);
                    sensitive.Add(collider.isTrigger || collider.attachedRigidbody != null);
                }
            }

            Dictionary<long, KeyValuePair<Collider2D, Collider2D>> current = s_Current;
            current.Clear();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // A pair counts here when either side is a trigger or has a Rigidbody2D, so
                    // two solid bodies, or two triggers without any body, also get trigger calls.
                    // The engine needs a trigger and a Rigidbody2D in the pair, and it also skips
                    // colliders that share one Rigidbody2D, not only those on one GameObject.
                    if ((sensitive[i] || sensitive[j]) && colliders[i].gameObject != colliders[j].gameObject && Overlaps(bounds[i], bounds[j]))
                    {
                        current[Key(colliders[i], colliders[j])] = new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]);
                    }
                }
            }

            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> contact in new List<KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>>>(s_Contacts))
            {
                if (!current.ContainsKey(contact.Key))
                {
                    s_Contacts.Remove(contact.Key);
                    Send(contact.Value.Key, contact.Value.Value, 2);
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> contact in current)
            {
                bool known = s_Contacts.ContainsKey(contact.Key);
                s_Contacts[contact.Key] = contact.Value;
                Send(contact.Value.Key, contact.Value.Value, known ? 1 : 0);
            }
        }

        #endregion

        #region Private Methods

        private static long Key(Collider2D a, Collider2D b) { return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID(); }

        private static void Send(Collider2D a, Collider2D b, int kind)
        {
            Deliver(a, b, kind);
            Deliver(b, a, kind);
        }

        // To every script on the collider's object, disabled ones included, as the engine does.
        private static void Deliver(Collider2D self, Collider2D other, int kind)
        {
            if (!self.IsLiveObject || !other.IsLiveObject)
            {
                return;
            }
            foreach (Component component in self.gameObject.m_Components.ToArray())
            {
                if (!(component is MonoBehaviour) || !component.IsLiveObject)
                {
                    continue;
                }
                LifeCycle life = LifeCycle.Of(component);
                if (!life.HasTriggers)
                {
                    continue;
                }
                switch (kind)
                {
                    case 0: life.OnTriggerEnter2D(other); break;
                    case 1: life.OnTriggerStay2D(other); break;
                    default: life.OnTriggerExit2D(other); break;
                }
            }
        }

        #endregion
    }
}
