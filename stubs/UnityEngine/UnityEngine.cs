// A plain stand-in for the Unity engine, not the engine: objects, components, the frame loop and
// the small types that the game's scripts and the start call, written from those callers.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be passed here; Unity also accepts a component and clones its
        /// object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = source.transform.position;
            foreach(var c in source.components.Where(c => c is not Transform)){
                copy.components.Add(c.CopyTo(copy));
            }
            return copy as T;
        }

        // At the end of the frame, or after t seconds of game time.
        public static void Destroy(Object obj, float t = 0){
            // The cast throws for a component, while Unity's Destroy removes just that component.
            Engine.doomed[(GameObject)obj] = Engine.time + t;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        // A new object belongs to the loaded scene; the start takes prefabs out of it.
        public GameObject(string name){
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new(){
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>(){
            return components.OfType<T>().FirstOrDefault();
        }

        internal List<T> GetComponents<T>() => components.OfType<T>().ToList();

        /// <summary>
        /// No OnEnable or OnDisable is sent here, as Unity would send on a change.
        /// </summary>
        public void SetActive(bool value){
            activeSelf = value;
        }

        public static GameObject Find(string name){
            return Engine.objects.FirstOrDefault(g => g.activeSelf && g.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>(){
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner){
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(IEnumerator routine){
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
        }

        // Calls the script's message method (Start, Update...) found by name, if it has one.
        internal void Send(string message, params object[] args){
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    public class Transform : Component {
        public Vector3 position;

        public void Translate(Vector3 move){
            position = position + move;
        }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera is used, where Unity looks for the camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(g => g.activeSelf).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p){
            var eye = transform.position;
            return new Vector3(eye.x + (2 * p.x / Screen.width - 1) * orthographicSize * Screen.width / Screen.height,
                eye.y + (2 * p.y / Screen.height - 1) * orthographicSize, eye.z + p.z);
        }
    }

    public static class Screen {
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Animator : Behaviour {
        public readonly SortedSet<string> triggers = new SortedSet<string>();

        public void SetTrigger(string name){
            triggers.Add(name);
        }

        public void ResetTrigger(string name){
            triggers.Remove(name);
        }
    }

    // A blank placeholder.
    public class Sprite : Object {
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y){
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public static class Mathf {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random {
        static readonly System.Random draw = new System.Random();

        /// <summary>
        /// max is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)draw.NextDouble() * (max - min);
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static bool quitting;

        /// <summary>
        /// Quitting only sets this flag; the program ends when the start's loop reads it.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // Called by the start: a pressed key is down for the next frame and held until released.
        public static void Press(KeyCode key){
            if(held.Add(key)){
                down.Add(key);
            }
        }

        public static void Release(KeyCode key){
            held.Remove(key);
        }

        internal static void EndFrame() => down.Clear();
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds){
            this.seconds = seconds;
        }
    }

    public class WaitUntil {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate){
            this.predicate = predicate;
        }
    }

    // The frame loop that the start drives: one Step is one frame, 50 to a game second.
    public static class Engine {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<GameObject, double> doomed = new Dictionary<GameObject, double>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double time;

        // The enabled components of type T on the scene's active objects.
        internal static List<T> Live<T>() where T : Behaviour {
            return objects.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<T>()).Where(b => b.enabled).ToList();
        }

        internal static void Resume(Routine r){
            routines.Remove(r);
            if(!r.body.MoveNext()){
                return;
            }
            r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
            routines.Add(r);
        }

        /// <summary>
        /// Awake and OnEnable are never sent here, unlike Unity; Start is the only setup message.
        /// </summary>
        static void Starts(){
            foreach(var b in Live<MonoBehaviour>().Where(b => !b.started)){
                b.started = true;
                b.Send("Start");
            }
        }

        public static void Step(){
            // Every frame lasts a fixed 0.02 seconds before scaling, and FixedUpdate runs exactly
            // once a frame. In Unity the frame time varies and the fixed step can run zero or
            // several times a frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            time += Time.deltaTime;
            Starts();
            if(Time.timeScale > 0){
                Live<MonoBehaviour>().ForEach(b => b.Send("FixedUpdate"));
                Physics2D.Step(0.02f);
                Starts();
            }
            Live<MonoBehaviour>().ForEach(b => b.Send("Update"));
            foreach(var r in routines.ToList()){
                if(!objects.Contains(r.owner.gameObject) || !r.owner.gameObject.activeSelf){
                    routines.Remove(r);
                }else if(r.body.Current is WaitUntil u ? u.predicate() : time >= r.until - 1e-4){
                    Resume(r);
                }
            }
            foreach(var d in doomed.Where(d => d.Value <= time + 1e-4).ToList()){
                doomed.Remove(d.Key);
                objects.Remove(d.Key);
            }
            Input.EndFrame();
            SceneManager.EndFrame();
        }

        // OnMouseDown goes to each object whose enabled collider holds the point.
        public static void Click(Vector2 point){
            foreach(var g in Live<Collider2D>().Where(c => c.Holds(point)).Select(c => c.gameObject).Distinct().ToList()){
                g.GetComponents<MonoBehaviour>().ForEach(b => b.Send("OnMouseDown"));
            }
        }
    }
}
