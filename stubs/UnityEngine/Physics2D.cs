// A plain stand-in for the Unity engine's 2D physics, not the engine: gravity, impulses, bodies
// resting on static colliders, contacts and trigger messages, every collider an axis-aligned box.
namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode){
            velocity = velocity + force * (1 / mass);
        }
    }

    public abstract class Collider2D : Behaviour {
        public Vector2 offset;
        public bool isTrigger;

        // Half the width and height of the box that stands for the collider.
        internal abstract Vector2 Extent { get; }
        internal Vector2 Center => (Vector2)transform.position + offset;

        static bool Near(Vector2 a, Vector2 b, Vector2 reach) => Math.Abs(a.x - b.x) < reach.x && Math.Abs(a.y - b.y) < reach.y;

        internal bool Overlaps(Collider2D other, float margin){
            return Near(Center, other.Center, Extent + other.Extent + new Vector2(margin, margin));
        }

        internal bool Holds(Vector2 point) => Near(point, Center, Extent);
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size;
        internal override Vector2 Extent => size * 0.5f;
    }

    public class CapsuleCollider2D : Collider2D {
        public Vector2 size;
        internal override Vector2 Extent => size * 0.5f;
    }

    public class CircleCollider2D : Collider2D {
        public float radius;
        /// <summary>
        /// A circle is treated here as its bounding square, so points and colliders near its
        /// corners count, unlike Unity, where the shape is round.
        /// </summary>
        internal override Vector2 Extent => new Vector2(radius, radius);
    }

    public static class Physics2D {
        static HashSet<(Collider2D, Collider2D)> inside = new HashSet<(Collider2D, Collider2D)>();

        public static bool IsTouching(Collider2D a, Collider2D b){
            // This tests the boxes as they are now, with 0.01 slack, while Unity answers from the
            // contacts of the last physics step.
            return a.enabled && b.enabled && a.gameObject.activeSelf && b.gameObject.activeSelf && a.Overlaps(b, 0.01f);
        }

        internal static void Step(float dt){
            var all = Engine.Live<Collider2D>();
            foreach(var rb in Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null)){
                if(rb.gravityScale > 0){
                    rb.velocity.y -= 9.81f * rb.gravityScale * dt;
                }
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
                // A falling body's solid collider stops on top of a solid collider without a body.
                foreach(var c in all.Where(c => c.gameObject == rb.gameObject && !c.isTrigger)){
                    foreach(var floor in all.Where(f => !f.isTrigger && f.GetComponent<Rigidbody2D>() == null && rb.velocity.y <= 0 && c.Overlaps(f, 0))){
                        rb.transform.position.y += floor.Center.y + floor.Extent.y - (c.Center.y - c.Extent.y);
                        rb.velocity.y = 0;
                    }
                }
            }
            // OnTriggerEnter2D once, to both objects, when a trigger starts to overlap another collider.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for(int i = 0; i < all.Count; i++){
                for(int j = i + 1; j < all.Count; j++){
                    var (a, b) = (all[i], all[j]);
                    if((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b, 0) && now.Add((a, b)) && !inside.Contains((a, b))){
                        a.gameObject.GetComponents<MonoBehaviour>().ForEach(m => m.Send("OnTriggerEnter2D", b));
                        b.gameObject.GetComponents<MonoBehaviour>().ForEach(m => m.Send("OnTriggerEnter2D", a));
                    }
                }
            }
            inside = now;
        }
    }
}
