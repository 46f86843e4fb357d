// Stand-in for Unity's physics (Collider, BoxCollider, Collision, Physics, RaycastHit, LayerMask, Rigidbody,
// CharacterController): axis-aligned boxes that send trigger and collision messages, with no push-back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box of size round the object's position plus center, not turned with it.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Ignores the transform's scale as well, while Unity scales a BoxCollider's size and
        /// center by it.
        /// </summary>
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class LayerMask
    {
        static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

        /// <summary>
        /// A user layer takes the next free number from 8 up.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                // Unity returns -1 for a name that is not a defined layer; in this stub any
                // unknown name is given a new layer.
                layer = layers[layerName] = layers.Count + 6;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                mask |= 1 << NameToLayer(layerName);
            }
            return mask;
        }
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject go in Host.objects)
            {
                if (go.activeInHierarchy)
                {
                    boxes.AddRange(go.GetComponents<BoxCollider>());
                }
            }
            return boxes;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) => aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;

        /// <summary>
        /// Moves the bodies, then sends the messages of boxes that began or ceased to overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                // No gravity is applied, unlike a Unity Rigidbody with its default useGravity.
                if (body != null && !body.isKinematic && go.activeInHierarchy)
                {
                    body.position += body.velocity * Time.fixedDeltaTime;
                    body.velocity *= Mathf.Clamp01(1 - body.drag * Time.fixedDeltaTime);
                    if (body.velocity.sqrMagnitude < 0.01f)
                    {
                        body.velocity = Vector3.zero;
                    }
                }
            }
            List<BoxCollider> boxes = Boxes();
            Vector3[] mins = boxes.ConvertAll(b => b.Min).ToArray();
            Vector3[] maxs = boxes.ConvertAll(b => b.Max).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Messages go to any two overlapping boxes with no Rigidbody needed, whereas
                    // Unity sends them only when a Rigidbody is involved.
                    if (boxes[i].gameObject != boxes[j].gameObject && Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach (var (a, b) in now)
            {
                if (touching.Contains((a, b)) || a == null || b == null)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Host.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Host.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Host.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            foreach (var (a, b) in touching)
            {
                // Only collisions get an exit message in this stub; Unity also sends
                // OnTriggerExit, and neither OnTriggerStay nor OnCollisionStay is sent here.
                if (!now.Contains((a, b)) && a != null && b != null && !a.isTrigger && !b.isTrigger)
                {
                    Host.SendToObject(a.gameObject, "OnCollisionExit", new Collision { gameObject = b.gameObject });
                    Host.SendToObject(b.gameObject, "OnCollisionExit", new Collision { gameObject = a.gameObject });
                }
            }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        /// <summary>
        /// The nearest box on the mask's layers along the ray, skipping a box that holds its origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (BoxCollider box in Boxes())
            {
                Vector3 min = box.Min;
                Vector3 max = box.Max;
                if ((layerMask & (1 << box.gameObject.layer)) == 0 || Overlap(ray.origin, ray.origin, min, max))
                {
                    continue;
                }
                float enter = 0f;
                float exit = maxDistance;
                for (int axis = 0; axis < 3; axis++)
                {
                    float origin = ray.origin[axis];
                    float direction = ray.direction[axis];
                    if (Mathf.Abs(direction) < 1e-8f)
                    {
                        exit = origin < min[axis] || origin > max[axis] ? -1f : exit;
                        continue;
                    }
                    float t1 = (min[axis] - origin) / direction;
                    float t2 = (max[axis] - origin) / direction;
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, transform = box.transform };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float drag;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector3 position)
        {
            // Moves the transform at once, whereas Unity moves the body during the next physics
            // step.
            transform.position = position;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves along the ground by speed per second.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            // No gravity and no collisions, and the result is always true, unlike Unity's
            // SimpleMove, which applies gravity and returns whether the controller is grounded.
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }
}
