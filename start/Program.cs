// The start: the host's part that the Unity engine would play. It builds the menu and game scenes
// from the scripts, wired as the editor would, runs frames on typed commands and prints the view.
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reset by each scene builder. Run reaches the buttons through these, and Shows refuses them
    /// once a later load has cleared their objects.
    /// </summary>
    static MainMenu menu;
    static OptionMenu options;
    static Rejouer rejouer;

    /// <summary>
    /// Application.quitting is checked before ReadLine, so no line after a quit command is read or
    /// run.
    /// </summary>
    public static void Main(){
        Load();
        string line;
        while(!Application.quitting && (line = Console.ReadLine()) != null){
            Run(line);
        }
    }

    /// <summary>
    /// Registers the scenes in build order and loads the menu (0).
    /// </summary>
    public static void Load(){
        // The tuple order sets the build indexes: Menu 0 and Jeux 1.
        SceneManager.Register(("Menu", Menu), ("Jeux", Jeux));
        SceneManager.LoadScene(0);
        // LoadScene only queues the index; the scene is cleared and built at the end of this Step.
        Engine.Step();
    }

    /// <summary>
    /// Run calls the menu's methods directly, so no button objects are made; the two dropdowns are
    /// separate objects set on OptionMenu.
    /// </summary>
    static void Menu(){
        new GameObject("Main Camera").AddComponent<Camera>();
        menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        options = new GameObject("OptionMenu").AddComponent<OptionMenu>();
        options.Sauter = new GameObject("Sauter").AddComponent<Dropdown>();
        options.Roulade = new GameObject("Roulade").AddComponent<Dropdown>();
    }

    static void Jeux(){
        // With orthographicSize 5 on a 1920 by 1080 screen, this camera's view spans x from about
        // -8.89 to 8.89.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var background = new GameObject("Background");
        var scroll = background.AddComponent<ScrollBackground>();
        scroll.Background = background;
        scroll.Stars = new GameObject("Stars");

        var ground = new GameObject("Ground");
        // A 40 by 1 box centered at y -4.5 has its top at -4; with no Rigidbody2D it is a floor
        // that Physics2D rests bodies on.
        ground.transform.position = new Vector2(0, -4.5f);
        var floor = ground.AddComponent<BoxCollider2D>();
        floor.size = new Vector2(40, 1);

        var player = new GameObject("Player");
        // The 1 by 2 capsule centered at y -3 reaches down to -4, so the player starts exactly on
        // the floor.
        player.transform.position = new Vector2(-6, -3);
        player.AddComponent<Rigidbody2D>();
        var capsule = player.AddComponent<CapsuleCollider2D>();
        capsule.size = new Vector2(1, 2);
        // Radius 0.5 and offset -0.5 put the circle's center at -3.5 and its bottom also at -4, so
        // the roll can swap it for the capsule without moving the feet.
        var circle = player.AddComponent<CircleCollider2D>();
        circle.radius = 0.5f;
        circle.offset = new Vector2(0, -0.5f);
        circle.enabled = false;
        player.AddComponent<Animator>();
        var movement = player.AddComponent<Movement>();
        movement.jumpPower = 8;
        movement.Feet = capsule;
        movement.Ground = floor;

        var distance = new GameObject("Distance");
        distance.AddComponent<Distance>().countText = distance.AddComponent<Text>();

        var canvas = new GameObject("Canvas");
        rejouer = canvas.AddComponent<Rejouer>();
        // While hidden, the canvas is skipped by View and GameObject.Find, and Shows refuses its
        // buttons.
        canvas.SetActive(false);
        var vie = new GameObject("BarreVie").AddComponent<BarreVie>();
        vie.NumOfHearts = 3;
        vie.Canvas = canvas;
        vie.fullHeart = new Sprite { name = "fullHeart" };
        vie.emptyHeart = new Sprite { name = "emptyHeart" };
        vie.hearts = new Image[3];
        for(int i = 0; i < 3; i++){
            vie.hearts[i] = new GameObject("Heart" + (i + 1)).AddComponent<Image>();
        }

        var explosion = Prefab("Explosion");
        explosion.AddComponent<FinAnimation>();
        foreach(var kind in new[] { "Météorite_Petite", "Météorite_Moyen" }){
            var meteor = Prefab(kind);
            // Physics2D applies gravity only for a scale above 0, so nothing but the meteors' own
            // scripts changes their speed.
            meteor.AddComponent<Rigidbody2D>().gravityScale = 0;
            var trigger = meteor.AddComponent<CircleCollider2D>();
            // Triggers are never rested on floors; an overlap sends OnTriggerEnter2D instead, and
            // radius 0.5 makes a 1 by 1 box.
            trigger.isTrigger = true;
            trigger.radius = 0.5f;
            meteor.AddComponent<Déplacement>();
            meteor.AddComponent<Collision>().Explosion = explosion;
            meteor.AddComponent<ClickMétéorite>().Explosion = explosion;
            new GameObject("Apparition " + kind).AddComponent<ApparitionObstacles>().Météorite_Préfab = meteor;
        }
    }

    /// <summary>
    /// A prefab stays outside the scene until it is cloned.
    /// </summary>
    static GameObject Prefab(string name){
        var prefab = new GameObject(name);
        // The constructor adds every GameObject to Engine.objects. Removing it keeps the prefab
        // out of frames, Find and View, while Instantiate can still copy it into the scene.
        Engine.objects.Remove(prefab);
        return prefab;
    }

    /// <summary>
    /// False for null, an inactive object, or one left from an earlier scene, so buttons of the
    /// other scene are refused.
    /// </summary>
    static bool Shows(Component c) => c != null && c.gameObject.activeSelf && Engine.objects.Contains(c.gameObject);

    /// <summary>
    /// Runs one typed command; a wrong one prints one line saying so.
    /// </summary>
    public static void Run(string line){
        // Repeated spaces are dropped and the words rejoined with single spaces, so 'button
        // Play' matches. An empty line falls through to the unknown message.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var command = string.Join(" ", word);
        var number = CultureInfo.InvariantCulture;
        bool isKey = word.Length == 2 && Enum.GetNames<KeyCode>().Contains(word[1]);
        if(word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], number, out float seconds) && seconds >= 0){
            // 50 frames per game second, so wait 0.3 runs 15 Steps. A quit stops the loop early,
            // and a negative or unparsable time counts as unknown.
            for(int i = 0; i < Math.Round(seconds * 50) && !Application.quitting; i++){
                Engine.Step();
            }
            View();
        }else if(isKey && word[0] == "hold"){
            Input.Press(Enum.Parse<KeyCode>(word[1]));
        }else if(isKey && word[0] == "release"){
            Input.Release(Enum.Parse<KeyCode>(word[1]));
        }else if(word.Length == 3 && word[0] == "click" && float.TryParse(word[1], number, out float x) && float.TryParse(word[2], number, out float y)){
            Engine.Click(new Vector2(x, y));
        }else if(command == "button Play" && Shows(menu)){
            menu.PlayGame();
        }else if(command == "button Quit" && Shows(menu)){
            menu.QuitGame();
        }else if(command == "button Rejouer" && Shows(rejouer)){
            rejouer.Replay();
        }else if(command == "button Quitter" && Shows(rejouer)){
            rejouer.QuitGame();
        }else if(word.Length == 3 && command.StartsWith("dropdown Sauter ") && Shows(options) && int.TryParse(word[2], out int index)){
            // The index is set without a range check before the handler runs; the tests expect 31
            // and -1 to give the default keys.
            options.Sauter.value = index;
            options.Jump();
        }else if(word.Length == 3 && command.StartsWith("dropdown Roulade ") && Shows(options) && int.TryParse(word[2], out int choice)){
            options.Roulade.value = choice;
            options.Roulade1();
        }else{
            Console.WriteLine("Unknown or unavailable here: " + command);
        }
    }

    /// <summary>
    /// The renderer's stand-in: the scene, then each active object, where it is and what it shows.
    /// </summary>
    static void View(){
        Console.WriteLine(SceneManager.GetActiveScene().name + (Time.timeScale == 0 ? " paused" : ""));
        foreach(var g in Engine.objects.Where(g => g.activeSelf)){
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            var animator = g.GetComponent<Animator>();
            // Positions print with two decimals, a disabled image as 'hidden', and triggers in
            // sorted order.
            Console.WriteLine("  " + g.name + " " + g.transform.position
                + (text != null ? " " + text.text : "")
                + (image != null ? " " + (image.enabled ? image.sprite?.name : "hidden") : "")
                + (animator != null ? " " + string.Join(" ", animator.triggers) : ""));
        }
    }
}
