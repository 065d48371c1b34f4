/*
 * Runs the player in a 2D side-scrolling runner: physics movement and jumping, Spine animation
 * changes, collectible scoring, the death and revive flow, pause and focus handling, platform
 * spawning, and saving scores and settings in PlayerPrefs. Awake caches the Spine component and
 * the scene's AudioSources, and stores the death panel in the static DSP so the static
 * showDeathPanel1/2 can reach it. Start then resets the UI and loads the saved values. Running
 * begins when setMove sets move to 1 and gameState to "run". FixedUpdate turns move into
 * horizontal velocity, while Update counts distance, reads input and raises achievement flags.
 * Trigger contacts add score, spawn platforms, or kill the player, which sets Time.timeScale to 0
 * until continueGame, Restart, Home or LoadNextLevel runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Uses a SkeletonAnimation, a Rigidbody2D and an AudioSource on the same GameObject, fetched with
/// GetComponent each time they are needed.
/// </summary>
public class KromnZero : MonoBehaviour
{

    public string zoneId;
    public float initTimeout;
    public float showTimeout;

    private float _yieldTime;

    public float maxSpeed = 10f;			// The fastest the player can travel in the x axis.
    private bool facingRight = true;		// For determining which way the player is currently facing.

    /// <summary>
    /// Set by an enemy hit while canDie is true; UpdateSpeed plays the hit animation once when it
    /// sees this flag while dead is still false.
    /// </summary>
    private bool isDead = false;
    private bool isHit = false;
    private bool grounded = false;
    private bool isGamePaused = false;
    public Transform groundCheck;			// A position marking where to check if the player is grounded.
    private float groundRadius = 0.2f;		// Radius of the overlap circle to determine if grounded
    public LayerMask whatIsGround;			// A mask determining what is ground to the character

    public float jumpForce = 700f;		// Amount of force added when the player jumps.

    /// <summary>
    /// Horizontal multiplier applied in FixedUpdate: 0 stands still, 1 runs at maxSpeed and Tap
    /// sets 0.8. Distance only grows while it is exactly 1.
    /// </summary>
    private float move = 0;

    /// <summary>
    /// Last branch MotionCheck applied: 1 airborne and not jumping, 2 airborne while jumping, 3
    /// grounded. An animation starts only when this changes, so it is not restarted every frame.
    /// The initial -1 makes the first check always apply.
    /// </summary>
    int animationNum = -1;
    /// <summary>
    /// True once the one mid-air jump has been used; FixedUpdate clears it whenever ground is found
    /// under groundCheck.
    /// </summary>
    bool doubleJump;
    /// <summary>
    /// False while the invincibility ring from a Powerup is on. Enemies are then knocked out
    /// instead of killing the player. CanDie() sets it back to true.
    /// </summary>
    public bool canDie = true;

    private float distanceTravelled;
    /// <summary>
    /// Static, so it keeps its value across scene reloads; it is loaded from and saved to the
    /// PlayerPrefs key "distanceTravelled".
    /// </summary>
    public static float bestDistance = 0;

    /// <summary>
    /// Only "ideal" (initial) and "run" (set by setMove) appear. Distance counting and the
    /// ground-contact run animation need "run", and Escape toggles pause only in these two states.
    /// </summary>
    private string gameState = "ideal";
    public GameObject TapToMoveButton;
    public GameObject TapToContinueButton;
    public GameObject GameOverScreen;
    public GameObject DeathScreenPanel;
    /// <summary>
    /// Static copy of DeathScreenPanel, assigned in Awake, so the static showDeathPanel1/2 can
    /// reach the panel without an instance; each new scene's Awake overwrites it.
    /// </summary>
    public static GameObject DSP;
    public GameObject ExtraLifePopup;
    public AudioClip coinCollect;
    public AudioClip crowmudrasound;
    public AudioClip barfiSound;
    public AudioClip DieSound;
    public AudioClip HappySound;
    public AudioClip RestartSound;

    public GameObject PauseButton;
    public GameObject ResumeButton;
    public GameObject SoundButton;
    public GameObject BackgroundMusic;
    public GameObject pauseHome;
    public GameObject pauseRestart;

    public CameraShake cam;

    private int musicState = 1;

    public Text CollectibleText;
    public Text DistanceTravelledText;
    /// <summary>
    /// Score. Mudras add 1, MainMudras 10 and kids 50. Update shows it each frame in
    /// CollectibleText, the death-panel methods copy it to DSScoreText, and SetHighScore compares
    /// it with highScore.
    /// </summary>
    private int CollectibleCount;
    /// <summary>
    /// Static best score, loaded from PlayerPrefs "highScore" in Start and raised only by
    /// SetHighScore.
    /// </summary>
    public static int highScore;
    /// <summary>
    /// Set by Jump. While it is true, Update skips MotionCheck, and pickups use the jump-eat
    /// animation when the player is airborne.
    /// </summary>
    public bool jumping = false;

    /// <summary>
    /// Makes UpdateSpeed play the hit animation only once after isDead is set.
    /// </summary>
    private bool dead = false;
    public GameObject MainStartingSnowPlatform;

    public Text DSScoreText;

    public GameObject SnowParticle;
    public bool jumpingEnabled = true;
    SkeletonAnimation skeletonAnimation;

    bool Moving = false;

    //Storyboard Panel
    public GameObject storyboardPanel;
    /// <summary>
    /// Static; compared with "WatchAVideoForExtraLife" and "CloseButtonClicked" in
    /// showDeathPanel1/2. WatchaVideoAds and ShowDeathPanel set it.
    /// </summary>
    public static string buttonClicked;

    public GameObject ringOfInvinsibility;

    //Sound
    public GameObject gamePaused;
    /// <summary>
    /// The AudioSources found in Awake; Start and SoundControl mute or unmute exactly this set.
    /// </summary>
    AudioSource[] audioSource;
    public GameObject music;
    public Sprite muteImage;
    public Sprite soundImage;
    /// <summary>
    /// Mirrors PlayerPrefs "MusicBoolean": 0 means sound on and 1 means muted. SoundControl flips
    /// it.
    /// </summary>
    int numberOfTouch;

    public Text MusicText;

    public GameObject menuMusic;

    /// <summary>
    /// Prefabs that CreatePlatform chooses from at random. The array must not be empty, since
    /// Random.Range(0, 0) returns 0 and indexing an empty array throws.
    /// </summary>
    public GameObject[] PlatformSets;
    /// <summary>
    /// Offset from the player's current position where CreatePlatform instantiates the next set.
    /// </summary>
    public Vector3 minDistance;
    /// <summary>
    /// The two most recent spawned sets; CreatePlatform destroys the older one 5 seconds after a
    /// newer one appears.
    /// </summary>
    GameObject currentPlatform;
    GameObject previousPlatform;

    /// <summary>
    /// Set on Slope contact and cleared on Ground contact while running. While it is true,
    /// MotionCheck and pickups keep the slide animation instead of switching to run.
    /// </summary>
    bool sliding = false;
    /// <summary>
    /// Count of deaths and falls, saved under PlayerPrefs "attempts" each time it rises.
    /// </summary>
    int attempts;

    public GameObject shareApp;

    //Achievements

    public GameObject balGanesha;

    /// <summary>
    /// Position of the last SpawnPoint trigger touched; continueGame revives 5 units above it. It
    /// stays at Vector3.zero if no SpawnPoint was touched.
    /// </summary>
    Vector3 currentSpawnPointPosition;
    GameObject flurry;

    /// <summary>
    /// Counted only for MainMudras objects named exactly "LADOOS"; the 50 and 1000 achievement
    /// checks in Update read it.
    /// </summary>
    int ladooCount;
    int barfiCount;
    /// <summary>
    /// Incremented for every MainMudras pickup, whatever its name.
    /// </summary>
    int modakCount;

    int fallCount;

    /// <summary>
    /// From PlayerPrefs "FirstTimePlay": 0 on the very first Start, then 1 from the next Start on.
    /// </summary>
    public int firstTime;
    int platformIndex = -1;
    int retry;
    int FlowerPower;
    /// <summary>
    /// Incremented by continueGame; Update sets achievement 5 when it equals 5.
    /// </summary>
    public int reviveCount;

    public GameObject achievements;

    /// <summary>
    /// Achievement flags raised in Update and saved as the string "true". checkAchievements reports
    /// them when the player falls onto a Respawn trigger.
    /// </summary>
    bool achievement1Unlocked;
    bool achievement2Unlocked;
    bool achievement3Unlocked;
    bool achievement4Unlocked;
    bool achievement5Unlocked;

    //Error Panel

    public GameObject errorMsg;

    public GameObject SBPage1;
    public GameObject SBPage2;

    public static bool closeClicked = false;

    public GoogleMobileAdsDemoScript gmads;

    void Awake()
    {
        // Awake runs before any Start, so this cache and audioSource are ready when Start uses
        // them.
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // FindObjectsOfType returns only active objects, so sources that are inactive or created
        // later are not muted by SoundControl.
        audioSource = FindObjectsOfType <AudioSource>();
        Debug.Log("AS " + audioSource + " : " + audioSource.Length);

        closeClicked = false;

        Debug.Log("==== DSP Awake");
        // Stored before the panel is hidden, because the static death-panel methods need the
        // reference while the panel is inactive.
        DSP = DeathScreenPanel;
        DeathScreenPanel.gameObject.SetActive(false);
        Debug.Log("==== DSP_ Awake");

    }
    void Start()
    {
        Debug.Log("==== DSP Start");
        DeathScreenPanel.gameObject.SetActive(false);
        Debug.Log("DeathOff ");
        Debug.Log("==== DSP_ Start");

        closeClicked = false;

        menuMusic = GameObject.Find("MenuMusic");

        // RequestBanner then hideAds, called in this order on both the game-over and death panels
        // before Start deactivates them.
        GameOverScreen.GetComponent<sound>().RequestBanner();
        GameOverScreen.GetComponent<sound>().hideAds();

        DeathScreenPanel.GetComponent<sound>().RequestBanner();
        DeathScreenPanel.GetComponent<sound>().hideAds();

        ResumeButton.gameObject.SetActive(false);
        SoundButton.gameObject.SetActive(false);

        GameOverScreen.gameObject.SetActive(false);
        DeathScreenPanel.gameObject.SetActive(false);

        currentPlatform = null;
        previousPlatform = null;

        TapToContinueButton.gameObject.SetActive(false);
        move = 0;
        CheckPermission.previousScene = "gameplay";

        skeletonAnimation = GetComponent<SkeletonAnimation>();
        SnowParticle.gameObject.SetActive(false);

        distanceTravelled = 0;

        // Format "F0" prints no decimals, so the label starts as "0 m".
        DistanceTravelledText.text = distanceTravelled.ToString("F0") + " m";

        if (PlayerPrefs.HasKey("highScore"))
        {
            highScore = PlayerPrefs.GetInt("highScore");
            Debug.Log("highScore " + highScore);
        }

        if (PlayerPrefs.HasKey("distanceTravelled"))
        {
            bestDistance = PlayerPrefs.GetFloat("distanceTravelled");
            Debug.Log("distanceTravelled " + bestDistance);
        }

        // GetInt returns 0 for a missing key, so a fresh install takes the unmuted branch.
        if (PlayerPrefs.GetInt("MusicBoolean") == 0)
        {
            SoundButton.GetComponent<Image>().sprite = soundImage;
            numberOfTouch = PlayerPrefs.GetInt("MusicBoolean");
            foreach (AudioSource a in audioSource)
            {
                a.mute = false;
            }
        }

        else if (PlayerPrefs.GetInt("MusicBoolean") == 1)
        {
            // Needs a GameObject named MenuMusic in the loaded scenes. Otherwise menuMusic is null
            // here and in SoundControl, and GetComponent on it throws.
            menuMusic.GetComponent<AudioSource>().Pause();
            SoundButton.GetComponent<Image>().sprite = muteImage;
            numberOfTouch = PlayerPrefs.GetInt("MusicBoolean");

            foreach (AudioSource a in audioSource)
            {
                a.mute = true;
            }

        }

        // First-run flag. The first Start ever finds no key and stores 0. The next Start,
        // including a Restart reload, finds 0 and changes it to 1, and it stays 1 after that.
        if (PlayerPrefs.HasKey("FirstTimePlay"))
        {
            Debug.Log("Key found");
            firstTime = PlayerPrefs.GetInt("FirstTimePlay");

            if (firstTime == 0)
            {
                PlayerPrefs.SetInt("FirstTimePlay", 1);
                firstTime = PlayerPrefs.GetInt("FirstTimePlay");
            }
            Debug.Log("FT " + firstTime);
        }

        else
        {
            PlayerPrefs.SetInt("FirstTimePlay", 0);
            firstTime = PlayerPrefs.GetInt("FirstTimePlay");
            Debug.Log("FT2 " + firstTime);
        }

        // Same two-step pattern as FirstTimePlay, under the key "FlowerPower".
        if (PlayerPrefs.HasKey("FlowerPower"))
        {
            Debug.Log("Key found");
            FlowerPower = PlayerPrefs.GetInt("FlowerPower");

            if (FlowerPower == 0)
            {
                PlayerPrefs.SetInt("FlowerPower", 1);
                FlowerPower = PlayerPrefs.GetInt("FlowerPower");
            }
            Debug.Log("FT " + FlowerPower);
        }

        else
        {
            PlayerPrefs.SetInt("FlowerPower", 0);
            FlowerPower = PlayerPrefs.GetInt("FlowerPower");
            Debug.Log("FT2 " + FlowerPower);
        }

        if (PlayerPrefs.HasKey("attempts"))
        {
            Debug.Log("Key found");
            attempts = PlayerPrefs.GetInt("attempts");
            Debug.Log("a1 " + attempts);
        }

        else
        {
            PlayerPrefs.SetInt("attempts", 0);
            attempts = PlayerPrefs.GetInt("attempts");
            Debug.Log("a2 " + attempts);
        }


        // The game does not keep running when the application loses focus; OnApplicationFocus and
        // OnApplicationPause handle freezing.
        Application.runInBackground = false;

    }

    void GameplayCount()
    {
        // Static counter that ShowDeathPanel reads before calling this method to increment it.
        LoadMainMenu.GPCount++;
        Debug.Log("GPC2 " + LoadMainMenu.GPCount);
    }

    public void FixedUpdate()
    {
        //check if the player is on the ground
        grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, whatIsGround);

        // Landing gives back the mid-air jump for Jump and the Space key.
        if (grounded)
        {
            doubleJump = false;
        }

        // Runs every physics step to keep rotation frozen and to start the hit animation once
        // after a death.
        UpdateSpeed(move);
        // Only x is driven; y is left to gravity and jump forces. Example: move 0.8 with maxSpeed
        // 10 gives 8 units per second.
        GetComponent<Rigidbody2D>().velocity = new Vector2(move * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
    }

    void Update()
    {
        //if the player jumps ( Space Bar Button)
        if (grounded || !doubleJump)
        {
            // Space jumps if the player is grounded or still has the air jump. Unlike Jump, it
            // adds force but changes no animation and ignores jumpingEnabled.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));

                // A jump started in the air uses up the double jump, while a ground jump does not.
                // That gives one ground jump plus one air jump.
                if (!doubleJump && !grounded)
                {
                    doubleJump = true;
                }

            }
        }

        CollectibleText.text = CollectibleCount.ToString();

        if (!jumping)
        {
            // Skipped while jumping is true, so the pickup and Jump animations are not overridden
            // here.
            MotionCheck();
        }


        // Distance grows by 0.05 per rendered frame, not per second, so it depends on frame rate:
        // 60 fps gives 3 m per second. The timeScale check stops it while paused, and move must be
        // exactly 1, so the 0.8 speed from Tap adds nothing.
        if (gameState == "run")
        {
            if (move == 1)
            {
                if (Time.timeScale == 1)
                {
                    distanceTravelled += 0.05f;
                    DistanceTravelledText.text = distanceTravelled.ToString("F0") + " m";

                    // Called every running frame, but it only writes PlayerPrefs and submits while
                    // the current distance beats the best.
                    SaveDistance();
                }
            }
        }


        // Escape is resolved in priority order: storyboard first, then the extra-life popup, then
        // the death panel, then pause toggling.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("===== FixedUpdate Escape gameState " + gameState);

            // The score is saved on every Escape press, before any scene change.
            SetHighScore();

            if (storyboardPanel.activeInHierarchy == true)
            {
                // If storyboard page child 1 is showing, go back to child 0 and reset the
                // StoryBoardScript flags; if child 0 is showing, leave for the menu.
                if (storyboardPanel.transform.GetChild(1).gameObject.activeInHierarchy == true)
                {
                    storyboardPanel.transform.GetChild(0).gameObject.SetActive(true);

                    storyboardPanel.transform.GetChild(1).gameObject.SetActive(false);

                    storyboardPanel.GetComponent<StoryBoardScript>().transition1 = false;

                    storyboardPanel.GetComponent<StoryBoardScript>().closeStoryBoardPanel = false;

                }

                else if (storyboardPanel.transform.GetChild(0).gameObject.activeInHierarchy == true)
                {
                    // Time.timeScale is global and carries over into the loaded scene, so it is
                    // set back to 1 before leaving.
                    Time.timeScale = 1;

                    SceneManager.LoadScene("New menu opti use");
                }
            }

            else if (ExtraLifePopup.activeInHierarchy == true)
            {
                Debug.Log("==== DSP Escape");
                // Escape on the extra-life offer declines it and goes straight to the death panel.
                ShowDeathPanel();
                Debug.Log("==== DSP_ Escape");
            }

            else if (DeathScreenPanel.activeInHierarchy == true)
            {
                Time.timeScale = 1;
                SceneManager.LoadScene("New menu opti use");
            }

            else if (gameState == "run" || gameState == "ideal")
            {
                // Toggles between Pause and Resume, depending on whether the paused overlay is
                // visible.
                if (gamePaused.activeInHierarchy == false)
                {
                    gamePaused.gameObject.SetActive(true);
                    Pause();

                }

                else if (gamePaused.activeInHierarchy == true)
                {
                    gamePaused.gameObject.SetActive(false);
                    Resume();
                }

            }

        }

        // Distance has to land between 50 and 51 on some frame. With 0.05 steps it does so on
        // about twenty frames, and the flag is written on each of them.
        if (distanceTravelled >= 50 && distanceTravelled <= 51)
        {
            Debug.Log("A1");
            achievement1Unlocked = true;

            PlayerPrefs.SetString("achievement1Unlocked", "true");
        }

        if (distanceTravelled >= 150 && distanceTravelled <= 151)
        {
            Debug.Log("A2");
            achievement2Unlocked = true;

            PlayerPrefs.SetString("achievement2Unlocked", "true");
        }


        // Exact equality works because ladooCount only ever rises by one, so it cannot skip 50 or
        // 1000.
        if (ladooCount == 50)
        {
            Debug.Log("A3");
            achievement3Unlocked = true;

            PlayerPrefs.SetString("achievement3Unlocked", "true");
        }

        if (ladooCount == 1000)
        {
            Debug.Log("A4");
            achievement4Unlocked = true;

            PlayerPrefs.SetString("achievement4Unlocked", "true");
        }


        if (reviveCount == 5)
        {
            Debug.Log("A5");
            achievement5Unlocked = true;

            PlayerPrefs.SetString("achievement5Unlocked", "true");
        }
    }

    void SaveDistance()
    {
        // Example: best 120, current 120.05 gives a new best, which is saved and submitted; 119.95
        // does nothing.
        if (distanceTravelled > bestDistance)
        {
            bestDistance = distanceTravelled;
            PlayerPrefs.SetFloat("distanceTravelled", bestDistance);
            PlayerPrefs.Save();
            testGPGMenu.SubmitDistanceTravelledToGooglePlayLeaderboard(bestDistance);
        }
    }

    /// <summary>
    /// The only place that sets gameState to "run"; it also sets full speed.
    /// </summary>
    public void setMove()
    {
        move = 1f;
        gameState = "run";
    }

    /// <summary>
    /// Ends invincibility by letting enemy contacts kill the player again.
    /// </summary>
    public void CanDie()
    {
        canDie = true;
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        // Slope contact loops the slide animation, and that flag then blocks the run animation
        // elsewhere.
        if (col.gameObject.tag == "Slope")
        {
            sliding = true;
            skeletonAnimation.state.SetAnimation(0, "G SLIDE", true);
            Debug.Log("SLOPE SLOPE");
        }

        // Ground contact switches back to running only after setMove; before that, sliding and the
        // animation are left as they are.
        if (col.gameObject.tag == "Ground")
        {
            Debug.Log("GGGGGGGGGG");
            if (gameState == "run")
            {
                sliding = false;
                skeletonAnimation.state.SetAnimation(0, "G RUN", true);

                SnowParticle.gameObject.SetActive(true);
            }

        }
    }

    public void MotionCheck()
    {
        // Runs only at full speed; while move is 0 or 0.8 the animation is never changed here.
        if (move == 1)
        {
            // Airborne without a tap jump, for example after running off an edge: loop the in-air
            // animation and stop the snow particles.
            if (!grounded && !jumping)
            {
                if (animationNum != 1)
                {
                    //when the player jumps, play jump animation
                    animationNum = 1;
                    skeletonAnimation.state.SetAnimation(0, "G IN AIR", true);

                    SnowParticle.gameObject.SetActive(false);
                    Debug.Log("MC1");
                }
                //when the player is falling, play jump down animation
            }

            else if (!grounded)
            {
                if (animationNum != 2)
                {
                    animationNum = 2;

                    skeletonAnimation.state.SetAnimation(0, "G IN AIR", true);
                    SnowParticle.gameObject.SetActive(false);
                    Debug.Log("MC2");
                }
                //when not falling or jumping, play run animation
            }
            else
            {
                if (grounded == true)
                {
                    if (animationNum != 3)
                    {

                        // The state is recorded as 3 even when the run animation is skipped (not
                        // running, or sliding), so it is not retried until the player leaves the
                        // ground and lands again.
                        animationNum = 3;

                        if (gameState == "run")
                        {
                            if (!jumping)
                            {
                                if (!sliding)
                                {
                                    skeletonAnimation.state.SetAnimation(0, "G RUN", true);
                                    SnowParticle.gameObject.SetActive(true);

                                    Debug.Log("MC3");
                                }

                            }
                        }
                    }
                }

            }
        }

    }

    public void SoundControl()
    {
        // Mutes everything, including pausing the menu music, and saves 1. The other branch undoes
        // this and saves 0. Any other value does nothing but log.
        if (numberOfTouch == 0)
        {
            numberOfTouch = 1;

            menuMusic.GetComponent<AudioSource>().Pause();

            SoundButton.GetComponent<Image>().sprite = muteImage;

            foreach (AudioSource a in audioSource)
            {
                a.mute = true;
            }

            PlayerPrefs.SetInt("MusicBoolean", 1);
            PlayerPrefs.Save();

        }

        else if (numberOfTouch == 1)
        {
            menuMusic.GetComponent<AudioSource>().UnPause();

            numberOfTouch = 0;

            SoundButton.GetComponent<Image>().sprite = soundImage;

            foreach (AudioSource a in audioSource)
            {
                a.mute = false;
            }

            PlayerPrefs.SetInt("MusicBoolean", 0);
            PlayerPrefs.Save();
        }

        Debug.Log("MusicBoolean " + PlayerPrefs.GetInt("MusicBoolean"));

    }

    public void Jump()
    {
        // Example: a tap on the ground jumps and keeps doubleJump false. A tap in the air jumps
        // and sets doubleJump. A third tap is ignored until FixedUpdate finds ground again.
        if (jumpingEnabled == true)
        {
            //if the player jumps ( Tapping the screen
            if (grounded || !doubleJump)
            {
                jumping = true;
                skeletonAnimation.state.SetAnimation(0, "G JUMP", false);
                // AddAnimation with delay 0 queues the looping in-air animation to start when the
                // one-shot jump animation ends.
                skeletonAnimation.state.AddAnimation(0, "G IN AIR", true, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
                Debug.Log("Single Jump");

                if (!doubleJump && !grounded)
                {
                    doubleJump = true;
                    jumping = true;
                    skeletonAnimation.state.SetAnimation(0, "G JUMP", false);
                    skeletonAnimation.state.AddAnimation(0, "G IN AIR", true, 0);
                }

                SnowParticle.gameObject.SetActive(false);

            }
        }


    }

    void UpdateSpeed(float currentSpeed)
    {
        // Set on every physics step so collisions can never tip the player over.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

        // Plays the hit animation once; dead blocks any repeat.
        if (isDead == true && dead == false)
        {
            skeletonAnimation.state.SetAnimation(0, "G HIT", false);
            dead = true;
        }

    }

    /// <summary>
    /// Only shows the pause UI; callers set Time.timeScale themselves.
    /// </summary>
    void FocusPause()
    {
        ResumeButton.gameObject.SetActive(true);
        PauseButton.gameObject.SetActive(false);
        pauseHome.gameObject.SetActive(true);
        pauseRestart.gameObject.SetActive(true);
        SoundButton.gameObject.SetActive(true);
        gamePaused.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the pause UI without touching Time.timeScale; continueGame sets it to 1 right after.
    /// </summary>
    void FocusResume()
    {
        PauseButton.gameObject.SetActive(true);
        ResumeButton.gameObject.SetActive(false);
        pauseHome.gameObject.SetActive(false);
        pauseRestart.gameObject.SetActive(false);
        SoundButton.gameObject.SetActive(false);
        gamePaused.gameObject.SetActive(false);
    }

     /// <summary>
     /// Static; relies on DSP from Awake and on buttonClicked. The video path shows the success
     /// popup, the close path shows the failed popup, and any other value does nothing.
     /// </summary>
     public static void showDeathPanel1()
    {
        Debug.Log("==== sdp1 1");
        if (buttonClicked == "WatchAVideoForExtraLife")
        {
            Debug.Log("==== sdp1 2");
            DSP.gameObject.SetActive(true);
            DSP.GetComponent<sound>().showDeathScreenAdSuccessfulPopup();
            Debug.Log("==== sdp1 3");
        }

        else if (buttonClicked == "CloseButtonClicked")
        {
            Debug.Log("==== sdp1 4");
            DSP.gameObject.SetActive(true);
            DSP.GetComponent<sound>().showDeathScreenAdFailedPopup();
            Debug.Log("==== sdp1 5");
        }

    }

    /// <summary>
    /// Same checks and effects as showDeathPanel1, keyed on the same static buttonClicked.
    /// </summary>
    public static void showDeathPanel2()
    {
        Debug.Log("==== sdp2 1");
        if (buttonClicked == "WatchAVideoForExtraLife")
        {
            Debug.Log("==== sdp2 2");
            DSP.gameObject.SetActive(true);
            DSP.GetComponent<sound>().showDeathScreenAdSuccessfulPopup();
            Debug.Log("==== sdp2 3");
        }

        else if (buttonClicked == "CloseButtonClicked")
        {
            Debug.Log("==== sdp2 4");
            DSP.gameObject.SetActive(true);
            DSP.GetComponent<sound>().showDeathScreenAdFailedPopup();
            Debug.Log("==== sdp2 5");
        }
       
    }

    static void updateScore()
    {

    }

    public void Pause()
    {
        // Freezes time and shows the pause UI only when the death panel and both storyboard pages
        // are hidden. If all three are visible it only freezes. Any mixed case does nothing.
        if (DeathScreenPanel.activeInHierarchy == false && SBPage1.activeInHierarchy == false && SBPage2.activeInHierarchy == false)
        {
            Time.timeScale = 0;

            Debug.Log("Pause DEActive");
            ResumeButton.gameObject.SetActive(true);
            PauseButton.gameObject.SetActive(false);
            pauseHome.gameObject.SetActive(true);
            pauseRestart.gameObject.SetActive(true);
            SoundButton.gameObject.SetActive(true);
            gamePaused.gameObject.SetActive(true);

        }

        else if (DeathScreenPanel.activeInHierarchy == true && SBPage1.activeInHierarchy == true && SBPage2.activeInHierarchy == true)
        {
            Time.timeScale = 0;
            Debug.Log("Pause Active");
        }
    }

    public void Resume()
    {
        // Unfreezes and hides the pause UI only when the death panel and both storyboard pages are
        // hidden. If all three are visible it keeps time frozen. Mixed cases do nothing.
        if (DeathScreenPanel.activeInHierarchy == false && SBPage1.activeInHierarchy == false && SBPage2.activeInHierarchy == false)
        {
            Debug.Log("Resume DEActive");
            Time.timeScale = 1;

            PauseButton.gameObject.SetActive(true);
            ResumeButton.gameObject.SetActive(false);
            pauseHome.gameObject.SetActive(false);
            pauseRestart.gameObject.SetActive(false);
            SoundButton.gameObject.SetActive(false);
            gamePaused.gameObject.SetActive(false);
        }

        else if (DeathScreenPanel.activeInHierarchy == true && SBPage1.activeInHierarchy == true && SBPage2.activeInHierarchy == true)
        {
            Time.timeScale = 0;
            Debug.Log("Resume Active");
        }
    }

    public void ShowDeathPanel()
    {
        // These branches only log, and they read GPCount before GameplayCount raises it. Example:
        // 5 takes the video branch, 3 takes the other one, and 0 to 2 take neither.
        if (LoadMainMenu.GPCount > 2 && (LoadMainMenu.GPCount % 5) != 0)
            {
            Debug.Log("====== Showing Interstitial");
        }

        else if (LoadMainMenu.GPCount > 2 && (LoadMainMenu.GPCount % 5) == 0)
            {
            Debug.Log("===== Showing Video Ads");
            }

        GameplayCount();

        // Marks the declined path, so later static showDeathPanel calls show the failed popup.
        closeClicked = true;

        buttonClicked = "CloseButtonClicked";

        Debug.Log("==== DSP ShowDeathPanel");
        // Time.timeScale stays 0 from the death, so the game stays frozen behind the panel.
        DeathScreenPanel.gameObject.SetActive(true);
        Debug.Log("==== DSP_ ShowDeathPanel");
        Debug.Log("DeathOn ");
        DeathScreenPanel.GetComponent<sound>().showDeathScreenAdFailedPopup();

        Debug.Log("==== DSP__ ShowDeathPanel");
        ExtraLifePopup.gameObject.SetActive(false);
        DSScoreText.text = CollectibleCount.ToString();
          
    }

    public void GooglePlus()
    {
        // Declines the extra life the same way ShowDeathPanel does, without changing GPCount or
        // buttonClicked, then asks ShareApp to share.
        ExtraLifePopup.gameObject.SetActive(false);
        DeathScreenPanel.gameObject.SetActive(true);
        Debug.Log("DeathOn ");
        DeathScreenPanel.GetComponent<sound>().showDeathScreenAdFailedPopup();
        DSScoreText.text = CollectibleCount.ToString();

        shareApp.GetComponent<ShareApp>().shareText();
        Debug.Log("Google Plus Called");
    }

    public void WatchaVideoAds()
    {
        // Set before the video is requested, so a later showDeathPanel1 or showDeathPanel2 call
        // takes the success branch.
        buttonClicked = "WatchAVideoForExtraLife";

        ExtraLifePopup.gameObject.SetActive(false);

        Debug.Log("==== DSP Watch A Video");
        DeathScreenPanel.gameObject.SetActive(true);
        Debug.Log("DeathOn ");
        DeathScreenPanel.GetComponent<sound>().showDeathScreenAdFailedPopup();

        Debug.Log("==== DSP_ Watch A Video");
        Debug.Log("DeathOn ");       
        
        gmads.ShowRewardBasedVideo();

        DSScoreText.text = CollectibleCount.ToString();
        Debug.Log("Watch a video ads Called");
    }

    public void FacebookInvites()
    {
        // Shows the death panel without calling any popup method on its sound component and
        // without raising GPCount.
        ExtraLifePopup.gameObject.SetActive(false);

        Debug.Log("==== DSP Facebook Invites");
        DeathScreenPanel.gameObject.SetActive(true);

        Debug.Log("==== DSP_ Facebook Invites");
        Debug.Log("DeathOn ");
        DSScoreText.text = CollectibleCount.ToString();
        Debug.Log("Facebook Invites Called");
    }

    /// <summary>
    /// Each tag check is a separate if, so a contact runs every block whose tag matches; the blocks
    /// are not exclusive by construction.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        //if the player is colliding with the danger objects

        //Kids
        if (col.gameObject.tag == "kids")
        {
            Debug.Log("KID");
            // The kid's first child must have an Animator; its isSad flag is set and 50 points are
            // added.
            col.gameObject.transform.GetChild(0).GetComponent<Animator>().SetBool("isSad", true);

            GetComponent<AudioSource>().PlayOneShot(HappySound);

            CollectibleCount += 50;
        }
        
        //Respawn gameobjects
        if (col.gameObject.tag == "Respawn")
        {
            Debug.Log("RESPAWN");
            // Falling into a Respawn zone stops running, shakes the camera, offers the extra life
            // and freezes time until the player chooses.
            move = 0;
            cam.DoShake();

            GetComponent<AudioSource>().PlayOneShot(DieSound);

            ExtraLifePopup.gameObject.SetActive(true);

            // Achievements are reported only on falls like this, not on enemy deaths.
            checkAchievements();

            attempts++;
            PlayerPrefs.SetInt("attempts", attempts);

            Time.timeScale = 0;

            fallCount++;

            Dictionary<string, string> Flurry_Params = new Dictionary<string, string>();

            if (firstTime == 0)
            {
                Flurry_Params["Ladoos Collected"] = ladooCount.ToString();
                Flurry_Params["Barfi Collected"] = barfiCount.ToString();
                Flurry_Params["Modak Collected"] = modakCount.ToString();
                Flurry_Params["Score"] = CollectibleCount.ToString();
                Flurry_Params["Fall Count"] = fallCount.ToString();
            }

            else
            {
                Flurry_Params["Ladoos Collected"] = ladooCount.ToString();
                Flurry_Params["Barfi Collected"] = barfiCount.ToString();
                Flurry_Params["Modak Collected"] = modakCount.ToString();
                Flurry_Params["Score"] = CollectibleCount.ToString();
                Flurry_Params["Fall Count"] = fallCount.ToString();
            }

            // A fall removes the ring's visual.
            if (ringOfInvinsibility.activeInHierarchy)
            {
                ringOfInvinsibility.SetActive(false);
            }

        }

        //Spawn point Checker
        if (col.gameObject.tag == "SpawnPoint")
        {
            Debug.Log("col.gameObject " + col.gameObject.transform.position);
            // Remembered as the revive point for continueGame.
            currentSpawnPointPosition = col.gameObject.transform.position;
        }

        if (col.gameObject.tag == "PSCT")
        {
            // Each PSCT trigger spawns the next platform set ahead of the player.
            CreatePlatform();
        }

        //Power Up Gameobject
        if (col.gameObject.tag == "Powerup")
        {
            Debug.Log("POWER UP ");
            // Turns on invincibility and the ring, then removes the pickup so it triggers once.
            canDie = false;
            ringOfInvinsibility.gameObject.SetActive(true);

            ringOfInvinsibility.GetComponent<PowerRingScript>().AwakePowerUp();

            Destroy(col.gameObject);
        }

        //Enemy Collider 
        if (col.gameObject.tag == "Enemy")
        {

            // While invincible, the enemy's first Animator in its children plays its defeat, and
            // every BoxCollider2D on the enemy object is disabled so it cannot trigger again.
            if (canDie == false)
            {
                col.gameObject.GetComponentInChildren<Animator>().SetBool("RakshasDead", true);

                BoxCollider2D[] box = col.gameObject.GetComponents<BoxCollider2D>();

                foreach (BoxCollider2D b in box)
                {
                    b.enabled = false;
                }

                Debug.Log("Invinsibility");
                cam.DoShake();
            }

            else if (canDie == true)
            {
                // Vulnerable: stop, remove the enemy, offer the extra life, play the hit
                // animation, count the attempt and freeze time.
                move = 0;
                cam.DoShake();

                Destroy(col.gameObject);

                ExtraLifePopup.gameObject.SetActive(true);

                isDead = true;
                skeletonAnimation.state.SetAnimation(0, "G HIT", false);
                Debug.Log("Player Died");

                attempts++;
                PlayerPrefs.SetInt("attempts", attempts);

                Time.timeScale = 0;
            }
        }

        //Collectible Objects - Mudras (single)
        if (col.gameObject.tag == "Mudras")
        {
            Debug.Log("G Hit Mudras Collected");
            // A single Mudras is worth 1 point, then the animation is chosen from the motion
            // state.
            CollectibleCount++;

            // Sliding on the ground keeps the slide, running on the ground plays a one-shot eat
            // and then resumes run, and a tap jump plays the jump-eat. Airborne without a tap jump
            // changes nothing.
            if (grounded && !jumping && sliding)
            {
                skeletonAnimation.state.AddAnimation(0, "G SLIDE", true, 0);
                Debug.Log("MM 0");
            }

            else if (grounded && !jumping && !sliding)
            {
                skeletonAnimation.state.SetAnimation(0, "G RUN EAT", false);
                skeletonAnimation.state.AddAnimation(0, "G RUN", true, 0);
                Debug.Log("MM 1");
            }

            else if (!grounded && jumping)
            {
                skeletonAnimation.state.SetAnimation(0, "G JUMP EAT", false);
                skeletonAnimation.state.AddAnimation(0, "G IN AIR", false, 0);
                Debug.Log("MM 2");
            }


            GetComponent<AudioSource>().PlayOneShot(coinCollect);

            Destroy(col.gameObject);

        }
        //Collectible Objects - Mythic mundas
        if (col.gameObject.tag == "MainMudras")
        {

            // Worth 10 points and always counted in modakCount; the name checks below add the
            // barfi and ladoo counts.
            CollectibleCount += 10;

            modakCount++;

            if (grounded && !jumping && sliding)
            {
                skeletonAnimation.state.AddAnimation(0, "G SLIDE", true, 0);
                Debug.Log("MM 00");
            }

            else if (grounded && !jumping && !sliding)
            {
                skeletonAnimation.state.SetAnimation(0, "G RUN EAT", false);
                skeletonAnimation.state.AddAnimation(0, "G RUN", true, 0);
                Debug.Log("MM 11");
            }

            else if (!grounded && jumping)
            {
                skeletonAnimation.state.SetAnimation(0, "G JUMP EAT", false);
                skeletonAnimation.state.AddAnimation(0, "G IN AIR", false, 0);
                Debug.Log("MM 22");
            }


            // Matched on the exact GameObject name, so an instantiated copy named with the
            // "(Clone)" suffix matches neither name and plays no sound here.
            if (col.gameObject.name == "BARFI")
            {
                GetComponent<AudioSource>().PlayOneShot(barfiSound);
                barfiCount++;
            }
            else if (col.gameObject.name == "LADOOS")
            {
                GetComponent<AudioSource>().PlayOneShot(crowmudrasound);
                ladooCount++;
            }


            Destroy(col.gameObject);
        }
    }

    void checkAchievements()
    {
        // Every flag set so far is reported on each fall, so the same achievement can be sent to
        // testGPGMenu again on later falls.
        if (achievement1Unlocked == true)
        {
            Debug.Log("A1==");
            achievements.GetComponent<testGPGMenu>().unlock50MAchievement();
        }

        if (achievement2Unlocked == true)
        {
            Debug.Log("A2==");
            achievements.GetComponent<testGPGMenu>().unlock150MAchievement();
        }

        if (achievement3Unlocked == true)
        {
            Debug.Log("A3==");
            achievements.GetComponent<testGPGMenu>().unlock50LaddoosAchievement();
        }

        if (achievement4Unlocked == true)
        {
            Debug.Log("A4==");
            achievements.GetComponent<testGPGMenu>().unlock1000LaddoosAchievement();
        }

        if (achievement5Unlocked == true)
        {
            Debug.Log("A5==" + reviveCount);
            achievements.GetComponent<testGPGMenu>().unlockRevive5timesAchievement();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        Debug.Log("OAF 1 " + hasFocus + " = " + isGamePaused);
        // Losing focus freezes time. Regaining focus only clears the flag and leaves time frozen
        // until the player resumes.
        isGamePaused = !hasFocus;

        Debug.Log("OAF 2 " + hasFocus + " = " + isGamePaused);
        if (isGamePaused == true)
        {
            Debug.Log("OAF 3");
            Time.timeScale = 0;

            // The pause UI is shown only when no death, extra-life or storyboard screen is up, so
            // it does not cover them.
            if (DeathScreenPanel.activeInHierarchy == false && ExtraLifePopup.activeInHierarchy == false && SBPage1.activeInHierarchy == false && SBPage2.activeInHierarchy == false)
            {
                FocusPause();
            }

           
        }

    }

    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("OAP 1 " + pauseStatus + " = " + isGamePaused);
        isGamePaused = pauseStatus;

        Debug.Log("OAP 2 " + pauseStatus + " = " + isGamePaused);
        if (isGamePaused == true)
        {
            // Calls Pause when neither the death panel nor the extra-life popup is visible, or
            // when both storyboard pages are. Pause then applies its own visibility rules.
            if ((DeathScreenPanel.activeInHierarchy == false && ExtraLifePopup.activeInHierarchy == false) || (SBPage1.activeInHierarchy == true && SBPage2.activeInHierarchy == true))
            {
                Pause();
                Debug.Log("OAP 3 " + pauseStatus + " = " + isGamePaused);
            }
        }
    }

    void CreatePlatform()
    {
        // The integer Random.Range excludes its maximum: with 3 sets, platformIndex is 0, 1 or 2.
        platformIndex = UnityEngine.Random.Range(0, PlatformSets.Length);
        Debug.Log("platformIndex " + platformIndex + " : PlatformSets.Length " + PlatformSets.Length);

        if (MainStartingSnowPlatform != null)
        {
            // The starting platform is removed 5 seconds after the first spawn. Once destroyed,
            // the Unity null check treats it as null and skips this.
            Destroy(MainStartingSnowPlatform, 5f);
        }

        // Example: the first call spawns A and destroys nothing. The second spawns B and destroys
        // A after 5 s. The third spawns C and destroys B.
        if (currentPlatform != null)
      {
          previousPlatform = currentPlatform;
      }

      currentPlatform = Instantiate(PlatformSets[platformIndex], transform.position + minDistance, Quaternion.identity);

      if (previousPlatform != null)
      {
          Destroy(previousPlatform, 5f);
      }

    }

    private IEnumerator Example()
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 this never reaches the
        // panel.
        yield return new WaitForSeconds(1);

        DeathScreenPanel.gameObject.SetActive(true);

        StopCoroutine(Example());
    }

    public void Tap()
    {
        // Starts a slower walk without setting gameState, so distance and the ground-contact run
        // animation stay off.
        move = 0.8f;
        TapToMoveButton.gameObject.SetActive(false);
    }

    public void continueGame()
    {
        Debug.Log("Continue Game. Reset Player ");
        FocusResume();

        // Puts balGanesha 5 units above the last spawn point; with none touched, that is (0, 5,
        // 0).
        balGanesha.transform.position = new Vector3(currentSpawnPointPosition.x, currentSpawnPointPosition.y + 5, currentSpawnPointPosition.z);

        reviveCount++;

        DeathScreenPanel.gameObject.SetActive(false);

        // Clears leftover fall speed so the revived player does not keep dropping.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        move = 1;

        // Undoes the freeze from the death or fall that led to this revive.
        Time.timeScale = 1;
    }

    public void Restart()
    {
        DeathScreenPanel.gameObject.SetActive(false);

        GetComponent<AudioSource>().PlayOneShot(RestartSound);

        // Time.timeScale carries over into the reloaded scene, so it is set back to 1 first.
        Time.timeScale = 1;

        // Scores are saved before the reload; the static highScore, bestDistance and DSP survive
        // it, while instance counters start over.
        SetHighScore();
        SaveDistance();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Home()
    {
        // Set back to 1 before loading the menu, because the game is usually frozen when Home is
        // pressed.
        Time.timeScale = 1;

        GetComponent<AudioSource>().PlayOneShot(RestartSound);

        SetHighScore();
        SaveDistance();

        SceneManager.LoadScene("New menu opti use");
    }

    void SetHighScore()
    {
        // Only a strictly higher score is saved and submitted, so a tie changes nothing.
        if (CollectibleCount > highScore)
        {
            highScore = CollectibleCount;
            PlayerPrefs.SetInt("highScore", highScore);
            PlayerPrefs.Save();
            testGPGMenu.SubmitHighScoreToGooglePlayLeaderboard(highScore);
        }
    }

    public void LoadNextLevel(int level)
    {

        Time.timeScale = 1;

        // Ads are hidden and destroyed on whichever panel is visible, with the game-over screen
        // checked first.
        if (GameOverScreen.activeInHierarchy == true)
        {
            GameOverScreen.GetComponent<sound>().hideAds();
            GameOverScreen.GetComponent<sound>().destroyAds();
        }

        else if (DeathScreenPanel.activeInHierarchy == true)
        {
            DeathScreenPanel.GetComponent<sound>().hideAds();
            DeathScreenPanel.GetComponent<sound>().destroyAds();
        }

        // The scene name is built by appending the number: level 2 loads "M1 L32".
        SceneManager.LoadScene("M1 L3" + level);
    }
}
