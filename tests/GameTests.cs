/*
 * Drives the start's scenes the way its command loop does. Play presses the Play button and runs
 * one more Step, the frame at whose end SceneManager builds a queued scene. Wait steps 50 frames
 * per game second. Meteor clones a spawner's prefab to put a hit exactly where a test wants it,
 * and the Player and Animation shortcuts look the player up again on each use. Assertions read
 * positions, animator triggers and the game scripts' statics, which Dispose puts back between
 * tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, played through the scenes that the start builds. The game's statics are
/// shared, so each test starts from the menu and resets them.
/// </summary>
public class GameTests : IDisposable
{
    readonly TextWriter console = Console.Out;

    public GameTests(){
        Program.Load();
    }

    public void Dispose(){
        Engine.objects.Clear();
        Console.SetOut(console);
        Application.quitting = false;
        Time.timeScale = 1;
        BarreVie.Health = 3;
        Distance.count = 0;
        ScrollBackground.speed = 2;
        ScrollBackground.speedstars = 3;
        OptionMenu.Saut = KeyCode.UpArrow;
        OptionMenu.Rouler = KeyCode.DownArrow;
        foreach(var key in Enum.GetValues<KeyCode>()){
            Input.Release(key);
        }
    }

    static void Wait(float seconds){
        // Same rounding as Run's wait, so 0.3 gives 15 frames, but with no View and no quit check.
        for(int i = 0; i < Math.Round(seconds * 50); i++){
            Engine.Step();
        }
    }

    static void Play(){
        Program.Run("button Play");
        Engine.Step();
    }

    static Transform Player => GameObject.Find("Player").transform;
    static Animator Animation => GameObject.Find("Player").GetComponent<Animator>();

    static GameObject Meteor(string kind, float x, float y){
        // The prefabs are out of Engine.objects, so they are reached through the spawner that
        // holds them. The ?. skips objects without a spawner, and First throws if no kind matches.
        var prefab = Engine.objects.Select(g => g.GetComponent<ApparitionObstacles>()).First(a => a?.Météorite_Préfab.name == kind).Météorite_Préfab;
        var meteor = UnityEngine.Object.Instantiate(prefab);
        meteor.transform.position = new Vector2(x, y);
        return meteor;
    }

    [Fact]
    public void PlayLoadsTheGameScene(){
        Play();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void QuitLogsAndEndsTheProgram(){
        var log = new StringWriter();
        Console.SetOut(log);
        // Main reads 'button Quit', then stops before 'wait 1', so nothing but the quit log is
        // printed.
        Console.SetIn(new StringReader("button Quit\nwait 1\n"));
        Program.Main();
        Assert.Equal("QUIT !\n", log.ToString());
        Application.quitting = false;
        Play();
        // Health 0 and one frame show the Canvas, which Shows needs before 'button Quitter' is
        // accepted.
        BarreVie.Health = 0;
        Engine.Step();
        Program.Run("button Quitter");
        Assert.True(Application.quitting);
        Assert.Equal("QUIT !\nQUIT !\n", log.ToString());
    }

    [Fact]
    public void ChosenJumpKeyMovesThePlayer(){
        // Run in the menu scene, where Shows accepts the dropdown; index 0 picks A, the key
        // pressed below.
        Program.Run("dropdown Sauter 0");
        Play();
        Input.Press(KeyCode.A);
        Wait(0.3f);
        Assert.True(Player.position.y > -2);
    }

    [Fact]
    public void OptionTableEndsAndDefault(){
        // Indexes follow the KeyCode order: 25 is Z, 26 Space, 30 RightArrow, 0 A. 31 and -1 lie
        // outside it and are expected to give back UpArrow and DownArrow.
        Program.Run("dropdown Sauter 25");
        Program.Run("dropdown Roulade 26");
        Assert.Equal((KeyCode.Z, KeyCode.Space), (OptionMenu.Saut, OptionMenu.Rouler));
        Program.Run("dropdown Sauter 30");
        Program.Run("dropdown Roulade 0");
        Assert.Equal((KeyCode.RightArrow, KeyCode.A), (OptionMenu.Saut, OptionMenu.Rouler));
        Program.Run("dropdown Sauter 31");
        Program.Run("dropdown Roulade -1");
        Assert.Equal((KeyCode.UpArrow, KeyCode.DownArrow), (OptionMenu.Saut, OptionMenu.Rouler));
    }

    [Fact]
    public void BackgroundAndStarsScrollThenSnapBack(){
        Play();
        var background = GameObject.Find("Background").transform;
        var stars = GameObject.Find("Stars").transform;
        // After 50 frames the background is expected about 2 units left and the stars about 3,
        // while the speed has grown to 2.05.
        Wait(1);
        Assert.InRange(background.position.x, -2.03f, -2.02f);
        Assert.InRange(stars.position.x, -3.03f, -3.02f);
        Assert.Equal(2.05f, ScrollBackground.speed, 0.0001f);
        background.position = new Vector3(-31.35f, 0, 0);
        stars.position = new Vector3(-17.96f, 0, 0);
        Engine.Step();
        Assert.Equal(0, background.position.x);
        Assert.Equal(0, stars.position.x);
    }

    [Fact]
    public void DistanceShowsTheRoundedDistance(){
        Play();
        Wait(3);
        Assert.InRange(Distance.count, 3.1f, 3.2f);
        Assert.Equal("3m", GameObject.Find("Distance").GetComponent<Text>().text);
    }

    [Fact]
    public void WavesSpawnPastTheRightEdge(){
        Play();
        int frames = 0;
        GameObject clone = null;
        // frames counts the Steps taken, so a clone found on the 251st to 751st Step, 5 to 15 game
        // seconds, passes; 800 Steps without one fail.
        while(clone == null && frames++ < 800){
            Engine.Step();
            clone = Engine.objects.FirstOrDefault(g => g.name.EndsWith("(Clone)"));
        }
        Assert.InRange(frames, 251, 751);
        // The right edge of the view is 1920/1080 × 5 ≈ 8.89, so waves are expected at about
        // 12.89, four units past it.
        Assert.Equal(1920f / 1080 * 5 + 4, clone.transform.position.x, 0.001f);
        Assert.InRange(clone.transform.position.y, -3, 0.5f);
    }

    [Fact]
    public void MeteorFliesLeftAndGoesPastTheLeftEdge(){
        Play();
        var meteor = Meteor("Météorite_Petite", -12, 2);
        Engine.Step();
        Assert.Equal(-8, meteor.GetComponent<Rigidbody2D>().velocity.x, 0.01f);
        Wait(0.08f);
        Assert.Contains(meteor, Engine.objects);
        Engine.Step();
        Assert.DoesNotContain(meteor, Engine.objects);
    }

    [Fact]
    public void ClickedMeteorExplodesAndTheExplosionGoes(){
        Play();
        var meteor = Meteor("Météorite_Moyen", 2, 1);
        Engine.Step();
        var at = meteor.transform.position;
        // The point is 0.3 from the center on each axis, inside the 1 by 1 box of the radius 0.5
        // trigger, so OnMouseDown reaches the meteor.
        Engine.Click(new Vector2(at.x + 0.3f, at.y - 0.3f));
        Engine.Step();
        Assert.DoesNotContain(meteor, Engine.objects);
        var explosion = GameObject.Find("Explosion(Clone)");
        Assert.Equal(at.x - 1, explosion.transform.position.x);
        Wait(1);
        Assert.Contains(explosion, Engine.objects);
        Engine.Step();
        Assert.DoesNotContain(explosion, Engine.objects);
    }

    [Fact]
    public void SmallHitCostsAHeartAndBigHitEndsTheRun(){
        Play();
        // Placed on the player's start point, so the trigger overlaps the capsule on the next
        // Step.
        var small = Meteor("Météorite_Petite", -6, -3);
        Engine.Step();
        Assert.Equal(2, BarreVie.Health);
        Assert.DoesNotContain(small, Engine.objects);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Meteor("Météorite_Moyen", -6, -3);
        Engine.Step();
        Assert.Equal(0, BarreVie.Health);
    }

    [Fact]
    public void HitRightOfMinusThreeDoesNotCount(){
        Play();
        Player.position = new Vector2(0, -3);
        var meteor = Meteor("Météorite_Petite", 0, -3);
        Engine.Step();
        Assert.Equal(3, BarreVie.Health);
        Assert.Contains(meteor, Engine.objects);
    }

    [Fact]
    public void HeartsFollowHealthAndZeroEndsTheGame(){
        Play();
        var hearts = new[] { "Heart1", "Heart2", "Heart3" }.Select(n => GameObject.Find(n).GetComponent<Image>()).ToArray();
        BarreVie.Health = 5;
        Engine.Step();
        Assert.Equal(3, BarreVie.Health);
        BarreVie.Health = 2;
        // With 2 hearts and 2 health, the third image keeps the empty sprite but is disabled, and
        // View would print it as hidden.
        GameObject.Find("BarreVie").GetComponent<BarreVie>().NumOfHearts = 2;
        Engine.Step();
        Assert.Equal(new[] { "fullHeart", "fullHeart", "emptyHeart" }, hearts.Select(h => h.sprite.name));
        Assert.Equal(new[] { true, true, false }, hearts.Select(h => h.enabled));
        Assert.Null(GameObject.Find("Canvas"));
        BarreVie.Health = 0;
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("Canvas"));
    }

    [Fact]
    public void JumpLandsAndRunsAgain(){
        Play();
        Input.Press(KeyCode.UpArrow);
        // 15 frames of the jump key lift the player above -2; two more seconds land it back at -3,
        // with the capsule resting on the floor's top.
        Wait(0.3f);
        Input.Release(KeyCode.UpArrow);
        Assert.True(Player.position.y > -2);
        Assert.Equal(new[] { "Jump" }, Animation.triggers);
        Wait(2);
        Assert.Equal(-3, Player.position.y, 0.01f);
        Assert.Equal(new[] { "Run" }, Animation.triggers);
    }

    [Fact]
    public void RollSwapsTheCollidersAndGivesThemBack(){
        Play();
        var player = GameObject.Find("Player");
        Input.Press(KeyCode.DownArrow);
        // One frame of the roll key swaps the capsule for the circle; 90 frames later the swap is
        // expected undone.
        Engine.Step();
        Input.Release(KeyCode.DownArrow);
        Assert.Equal(new[] { "Roulade" }, Animation.triggers);
        Assert.False(player.GetComponent<CapsuleCollider2D>().enabled);
        Assert.True(player.GetComponent<CircleCollider2D>().enabled);
        Wait(1.8f);
        Assert.Equal(new[] { "Run" }, Animation.triggers);
        Assert.True(player.GetComponent<CapsuleCollider2D>().enabled);
        Assert.False(player.GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void ChosenRollKeyGivesTheJumpRoll(){
        // Index 18 is S in the KeyCode order, and pressing it 10 frames into the jump gives the
        // jump roll at once.
        Program.Run("dropdown Roulade 18");
        Play();
        Input.Press(KeyCode.UpArrow);
        Wait(0.2f);
        Input.Press(KeyCode.S);
        Engine.Step();
        Assert.Equal(new[] { "JumpRou" }, Animation.triggers);
        Assert.False(GameObject.Find("Player").GetComponent<CapsuleCollider2D>().enabled);
    }

    [Fact]
    public void RollKeyHeldFromEarlyInTheJumpGivesTheJumpRoll(){
        Play();
        Input.Press(KeyCode.UpArrow);
        // The roll key is held from frame 5 of the jump; 6 frames later the jump roll is expected.
        Wait(0.1f);
        Input.Press(KeyCode.DownArrow);
        Wait(0.12f);
        Assert.Equal(new[] { "JumpRou" }, Animation.triggers);
    }

    [Fact]
    public void NoJumpInTheAirOrDuringARoll(){
        Play();
        // At y 0 the player is in the air, so the jump key is expected to leave only Run. Later, a
        // jump key pressed during a roll is expected to keep the player at -3.
        Player.position = new Vector2(-6, 0);
        Input.Press(KeyCode.UpArrow);
        Wait(0.5f);
        Assert.Equal(new[] { "Run" }, Animation.triggers);
        Input.Release(KeyCode.UpArrow);
        Wait(0.5f);
        Input.Press(KeyCode.DownArrow);
        Engine.Step();
        Input.Press(KeyCode.UpArrow);
        Wait(0.5f);
        Assert.Equal(-3, Player.position.y, 0.01f);
        Assert.Equal(new[] { "Roulade" }, Animation.triggers);
    }

    [Fact]
    public void ReplayStartsAFreshRun(){
        Play();
        Wait(1);
        BarreVie.Health = 0;
        Engine.Step();
        // Two frames after Rejouer, speed, health, distance and time scale are expected back at
        // their start values, with the Canvas gone.
        Program.Run("button Rejouer");
        Wait(0.04f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, BarreVie.Health);
        Assert.Equal("0m", GameObject.Find("Distance").GetComponent<Text>().text);
        Assert.Null(GameObject.Find("Canvas"));
        Assert.InRange(ScrollBackground.speed, 2, 2.01f);
    }
}
