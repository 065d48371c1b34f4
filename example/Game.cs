// The start: does Unity's part and no more. It builds the gameplay scene in code, as the Unity scene holds
// it, then plays it from commands typed one a line; after each it prints a line of what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Ground puts every platform on this layer, and BuildGameplay turns it into the mask 1
    /// &lt;&lt; 8 = 256 for whatIsGround. That mask matches those platforms and not objects left on
    /// layer 0, such as the ones Meet makes.
    /// </summary>
    const int GroundLayer = 8;

    /// <summary>
    /// Set each time the gameplay scene is built. It is tested with Object's bool conversion, which
    /// turns false once its object is destroyed, as happens on a later scene load.
    /// </summary>
    public static KromnZero Player;

    /// <summary>
    /// Reads commands until input ends. Only parse and argument errors are caught: 'frames x'
    /// prints "cannot do 'frames x': " and the FormatException message, and the loop goes on. Any
    /// other exception ends the program.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Do(line));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("cannot do '" + line + "': " + e.Message);
            }
        }
    }

    public static void Start()
    {
        // The registration must come before the load, because LoadScene looks the name up and,
        // with no loader, leaves an empty scene with no player.
        EngineHost.RegisterScene("gameplay", BuildGameplay);
        SceneManager.LoadScene("gameplay");
    }

    /// <summary>
    /// The first word names the command. The result is the screen line, or an error line when the
    /// command is unknown or no live player exists. Without a player only 'frames' runs, so time
    /// can still pass.
    /// </summary>
    public static string Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (!Player && words.FirstOrDefault() != "frames") return "no player in scene " + SceneManager.GetActiveScene().name;
        switch (words.FirstOrDefault())
        {
            case "frames":
                for (int i = int.Parse(words[1]); i > 0; i--) EngineHost.Frame();
                break;
            case "key":
                EngineHost.Frame(Enum.Parse<KeyCode>(words[1]));
                break;
            // 'click Name 2 5' calls the public KromnZero method Name with the ints 2 and 5. A
            // name with no such method fails the guard and falls to default.
            case "click" when typeof(KromnZero).GetMethod(words[1]) is MethodInfo method:
                method.Invoke(Player, words.Skip(2).Select(word => (object)int.Parse(word)).ToArray());
                break;
            case "trigger":
                // 'trigger kids' or 'trigger Enemy boss': the tag, then an optional name that
                // defaults to the tag.
                Meet(words[1], words.ElementAtOrDefault(2));
                break;
            case "collide":
                Player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(new GameObject(words[1]) { tag = words[1] }));
                break;
            case "focus":
                Player.gameObject.SendMessage("OnApplicationFocus", bool.Parse(words[1]));
                break;
            case "pause":
                Player.gameObject.SendMessage("OnApplicationPause", bool.Parse(words[1]));
                break;
            default:
                return "unknown command: " + command;
        }
        return Screen();
    }

    // The player meets an object of that tag and name where it stands.
    public static GameObject Meet(string tag, string name = null)
    {
        var met = new GameObject(name ?? tag) { tag = tag };
        met.transform.position = Player.transform.position;
        var collider = met.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // Kids and enemies get a child named Animator that holds an Animator, and an enemy also
        // gets a second trigger box. Only the first collider is sent.
        if (tag == "kids" || tag == "Enemy") Make("Animator", met).AddComponent<Animator>();
        if (tag == "Enemy") met.AddComponent<BoxCollider2D>().isTrigger = true;
        Player.gameObject.SendMessage("OnTriggerEnter2D", collider);
        return met;
    }

    /// <summary>
    /// With a live player, the line holds the scene, the score, distance and death-screen score
    /// texts, and the active panels among eight in a fixed order. It also holds the animation on
    /// track 0, the position and the time scale.
    /// </summary>
    public static string Screen()
    {
        var scene = SceneManager.GetActiveScene().name;
        if (!Player) return scene;
        var deathScreen = Player.DeathScreenPanel.GetComponent<sound>();
        var shown = new[] { Player.gamePaused, Player.ExtraLifePopup, Player.DeathScreenPanel, deathScreen.adSuccessfulPopup, deathScreen.adFailedPopup, Player.GameOverScreen, Player.SBPage1, Player.SBPage2 }
            .Where(panel => panel.activeInHierarchy).Select(panel => panel.name);
        return $"{scene} | score {Player.CollectibleText.text} | {Player.DistanceTravelledText.text} | death screen score {Player.DSScoreText.text} | shown: {string.Join(", ", shown)} | {Player.GetComponent<SkeletonAnimation>().state.GetCurrent(0)} | at {Player.transform.position} | time scale {Time.timeScale}";
    }

    /// <summary>
    /// The parent is set before SetActive, so an object under an inactive parent already counts as
    /// inactive. Components added later to an inactive object get no Awake until it is activated.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        if (parent != null) made.transform.SetParent(parent.transform);
        made.SetActive(active);
        return made;
    }

    // Snow ground from x = from to x = to, its top at y = 0.
    static GameObject Ground(string name, GameObject parent, float from, float to)
    {
        var ground = Make(name, parent);
        ground.tag = "Ground";
        ground.layer = GroundLayer;
        var box = ground.AddComponent<BoxCollider2D>();
        // The box is centred between from and to and is one unit tall below its origin. For -10 to
        // 400 the offset is (195, -0.5) and the size (410, 1), spanning y -1 to 0.
        box.offset = new Vector2((from + to) / 2, -0.5f);
        box.size = new Vector2(to - from, 1);
        return ground;
    }

    static sound AdScreen(string name, GameObject adSuccessfulPopup = null, GameObject adFailedPopup = null)
    {
        var screen = Make(name).AddComponent<sound>();
        screen.adSuccessfulPopup = adSuccessfulPopup;
        screen.adFailedPopup = adFailedPopup;
        adSuccessfulPopup?.transform.SetParent(screen.transform);
        adFailedPopup?.transform.SetParent(screen.transform);
        return screen;
    }

    static void BuildGameplay()
    {
        Make("MenuMusic").AddComponent<AudioSource>();
        // Templates sit under this inactive object, so FindObjectsOfType, and with it the stub
        // physics, ignores them. A copy made with Instantiate has no parent and so counts.
        var prefabs = Make("Prefabs", active: false);
        // The player starts inactive, so KromnZero's Awake waits until every field below is set,
        // at the final SetActive.
        var ganesha = Make("BalGanesha", active: false);
        ganesha.AddComponent<SkeletonAnimation>();
        ganesha.AddComponent<Rigidbody2D>();
        ganesha.AddComponent<AudioSource>();

        var p = Player = ganesha.AddComponent<KromnZero>();
        p.balGanesha = ganesha;
        p.groundCheck = Make("groundCheck", ganesha).transform;
        p.whatIsGround = 1 << GroundLayer;
        p.MainStartingSnowPlatform = Ground("MainStartingSnowPlatform", null, -10, 400);
        p.PlatformSets = new[] { Ground("PlatformSet1", prefabs, -60, 60), Ground("PlatformSet2", prefabs, -40, 80) };
        p.minDistance = new Vector3(30, 0, 0);

        p.TapToMoveButton = Make("TapToMove");
        p.TapToContinueButton = Make("TapToContinue");
        p.PauseButton = Make("Pause");
        p.ResumeButton = Make("Resume");
        p.SoundButton = Make("Sound");
        p.SoundButton.AddComponent<Image>();
        p.pauseHome = Make("pauseHome", active: false);
        p.pauseRestart = Make("pauseRestart", active: false);
        p.gamePaused = Make("gamePaused", active: false);
        p.ExtraLifePopup = Make("ExtraLifePopup", active: false);
        p.DeathScreenPanel = AdScreen("DeathScreenPanel", Make("AdSuccessfulPopup"), Make("AdFailedPopup")).gameObject;
        p.GameOverScreen = AdScreen("GameOverScreen").gameObject;
        p.CollectibleText = Make("CollectibleText").AddComponent<Text>();
        p.DistanceTravelledText = Make("DistanceTravelledText").AddComponent<Text>();
        p.DSScoreText = Make("DSScoreText").AddComponent<Text>();
        p.SnowParticle = Make("SnowParticle");

        p.storyboardPanel = Make("storyboardPanel", active: false);
        p.storyboardPanel.AddComponent<StoryBoardScript>();
        p.SBPage1 = Make("SBPage1", p.storyboardPanel);
        p.SBPage2 = Make("SBPage2", p.storyboardPanel, false);

        // The ring is inactive before its script is added, so building sends it no OnDisable and
        // no CanDie call.
        p.ringOfInvinsibility = Make("ringOfInvinsibility", active: false);
        p.ringOfInvinsibility.AddComponent<PowerRingScript>().player = p;
        p.cam = Make("Main Camera").AddComponent<CameraShake>();
        p.achievements = Make("GooglePlayGames");
        p.achievements.AddComponent<testGPGMenu>();
        p.shareApp = Make("ShareApp");
        p.shareApp.AddComponent<ShareApp>();
        p.gmads = Make("GoogleMobileAds").AddComponent<GoogleMobileAdsDemoScript>();

        p.coinCollect = new AudioClip("coinCollect");
        p.crowmudrasound = new AudioClip("crowmudrasound");
        p.barfiSound = new AudioClip("barfiSound");
        p.DieSound = new AudioClip("DieSound");
        p.HappySound = new AudioClip("HappySound");
        p.RestartSound = new AudioClip("RestartSound");
        p.muteImage = new Sprite("muteImage");
        p.soundImage = new Sprite("soundImage");

        // This sends Awake to the player's behaviours and active children. Start follows when
        // LoadScene runs the pending starts after this loader returns.
        ganesha.SetActive(true);
    }
}
