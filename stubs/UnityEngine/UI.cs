// A plain stand-in for the Unity engine's UI and scene loading, not the engine: the members that
// the game's scripts and the start call.
namespace UnityEngine.UI
{
    public class Text : Behaviour {
        public string text;
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Dropdown : Behaviour {
        public int value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager {
        static (string name, Action build)[] scenes = { };
        static Scene active;
        static int? next;

        // Called by the start: the scenes in build order.
        public static void Register(params (string name, Action build)[] list){
            scenes = list;
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int buildIndex){
            next = buildIndex;
        }

        public static void LoadScene(string name){
            next = Array.FindIndex(scenes, s => s.name == name);
        }

        internal static void EndFrame(){
            if(next is not int i){
                return;
            }
            next = null;
            Engine.objects.Clear();
            active = new Scene { name = scenes[i].name, buildIndex = i };
            scenes[i].build();
        }
    }
}
