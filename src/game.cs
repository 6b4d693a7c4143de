/*
 * Runs a level's countdown and its end-of-level flow, and draws the scaled HUD and game-over
 * panels with Unity's immediate-mode GUI. Update counts timeLeft down on each unpaused frame.
 * Reaching zero calls OutOfTime and a parked car calls NextLevel; both stop the countdown and arm
 * a second timer that, after timerDelay seconds, reloads scene 1 for a restart or scene 0 for the
 * next level. FixedUpdate polls the "Outoftime" PlayerPrefs key as an outside signal for a crash
 * ending. OnGUI reads the gameover, outOfTime, crashed and nextLevel flags these paths set to
 * choose which panel to draw.
 */
using System;
using UnityEngine;

[Serializable]
public class game : MonoBehaviour
{
    /// <summary>
    /// setTimer arms the delayed scene load in Update. When it fires, restartLevel picks a reload
    /// of scene 1, and only when that is false does nextLevel pick scene 0.
    /// </summary>
    private bool restartLevel;

    private bool nextLevel;

    private bool setTimer;

    /// <summary>
    /// Seconds counted up while setTimer is on. It is compared against timerDelay and reset to 0
    /// when the delay fires.
    /// </summary>
    private float timer;

    public float timerDelay;

    private bool runTimer = true;

    /// <summary>
    /// Remaining seconds, counted down by Update. min and sec are derived from its rounded value on
    /// each unpaused frame.
    /// </summary>
    public float timeLeft;

    private int min;

    private int sec;

    public GUISkin skin;

    public bool outOfTime;

    private bool crashed;

    private bool cargoLost;

    private GameObject carObject;

    /// <summary>
    /// While true, Update calls NextLevel on every unpaused frame. Repeated calls only reassign the
    /// same flags.
    /// </summary>
    [HideInInspector]
    public bool carParked;

    public bool connected;

    private bool help;

    public bool gameover;

    public AudioSource buttonclicksound;

    /// <summary>
    /// Reference resolution that all GUI rects are laid out in. OnGUI scales from it to the real
    /// screen.
    /// </summary>
    private float originalWidth = 2048f;

    private float originalHeight = 1536f;

    public GUIStyle pausebutton;

    public GUIStyle timestyle;

    public GUIStyle playagainbutton;

    public GUIStyle homebutton;

    public GUIStyle Helpstyle;

    public GUIStyle moregamesbutton;

    public GUIStyle rateus;

    public GUIStyle game1;

    public GUIStyle game2;

    public Texture2D featurebg;

    public bool ispaused;

    public int x1;

    public int y1;

    public int x2;

    public int y2;

    public int x3;

    public int y3;

    public int x4;

    public int y4;

    public int x5;

    public int y5;

    public int x6;

    public int y6;

    public int x7;

    public int y7;

    public int x8;

    public int y8;

    private Vector3 scale;

    public GameObject accel;

    public GameObject brake;

    public GameObject brake2;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
        // Clears the out-of-time signal at scene start so a value left over from the previous
        // scene does not end this one through FixedUpdate.
        PlayerPrefs.SetInt("Outoftime", 0);
        ispaused = false;
        gameover = false;
        // displayads is lowered here and raised to 1 when the game ends or the more-games button
        // is pressed.
        PlayerPrefs.SetInt("displayads", 0);
    }

    public virtual void Update()
    {
        // Paused frames skip everything below, so neither timer advances and a parked car is not
        // handled.
        if (!ispaused)
        {
            // Example: timeLeft 125.4 rounds to 125, giving min 2 and sec 5, shown as 02:05. These
            // values are computed before this frame's decrement, so the display lags by one frame.
            min = (int) (Math.Round(timeLeft) / 60);
            sec = (int) (Math.Round(timeLeft) % 60);
            if (runTimer)
            {
                // Clamping to 0, together with OutOfTime setting runTimer false, means OutOfTime
                // runs once, on the first frame the time is used up.
                if (timeLeft <= 0)
                {
                    timeLeft = 0;
                    OutOfTime();
                }
                else
                {
                    timeLeft -= Time.deltaTime;
                }
            }

            if (setTimer)
            {
                // restartLevel is checked first, so it wins if both flags are set. With neither
                // set, the count just starts over.
                if (timer >= timerDelay)
                {
                    timer = 0;
                    if (restartLevel)
                    {
                        RestartLevel();
                    }
                    else
                    {
                        if (nextLevel)
                        {
                            LoadNewLevel();
                        }
                    }
                }
                else
                {
                    timer += Time.deltaTime;
                }
            }

            if (carParked == true)
            {
                NextLevel();
            }
        }
    }

    /// <summary>
    /// Ends the run on a timeout. It shows the out-of-time panel, arms the delayed restart, stops
    /// the countdown, hides the HUD through gameover and disables the three driving controls.
    /// accel, brake and brake2 must be assigned, or SetActive throws.
    /// </summary>
    public virtual void OutOfTime()
    {
        PlayerPrefs.SetInt("displayads", 1);
        this.outOfTime = true;
        this.setTimer = true;
        this.restartLevel = true;
        this.runTimer = false;
        this.gameover = true;
        this.accel.SetActive(false);
        this.brake.SetActive(false);
        this.brake2.SetActive(false);
    }

    /// <summary>
    /// Stops the countdown and arms the delayed load of scene 0. OnGUI shows the clear label while
    /// nextLevel is set.
    /// </summary>
    public virtual void NextLevel()
    {
        this.nextLevel = true;
        this.setTimer = true;
        this.runTimer = false;
    }

    public virtual void RestartLevel()
    {
        // Sets the Restart key to 1 before reloading scene index 1. The Play Again buttons in
        // OnGUI do the same two steps.
        PlayerPrefs.SetInt("Restart", 1);
        Application.LoadLevel(1);
    }

    public virtual void LoadNewLevel()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Reacts to an out-of-time signal written to PlayerPrefs. It sets crashed instead of
    /// outOfTime, so OnGUI shows the crash panel. It arms setTimer without restartLevel or
    /// nextLevel, so no scene load fires. Resetting the key to 0 keeps this from repeating on every
    /// physics step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("Outoftime") == 1)
        {
            this.gameover = true;
            this.crashed = true;
            this.setTimer = true;
            this.runTimer = false;
            this.accel.SetActive(false);
            this.brake.SetActive(false);
            this.brake2.SetActive(false);
            PlayerPrefs.SetInt("displayads", 1);
            PlayerPrefs.SetInt("Outoftime", 0);
        }
    }

    public virtual void OnGUI()
    {
        // Example: on a 1024x768 screen the scale is 0.5 on both axes, so a 1014-wide button draws
        // 507 pixels wide. The saved matrix is restored at the end so later GUI code is
        // unaffected.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        GUI.skin = skin;
        var mytext = FormatTime();
        // The timer label and pause button are shown only while the game is running.
        if (!gameover)
        {
            GUI.Label(new Rect(x1, y1, x2, y2), mytext, timestyle);
            // Toggling also sets Time.timeScale to 0 or 1, which freezes deltaTime-driven motion
            // while paused.
            if (GUI.Button(new Rect(32, 32, 200, 200), string.Empty, pausebutton))
            {
                if (this.ispaused)
                {
                    this.ispaused = false;
                    Time.timeScale = 1;
                }
                else
                {
                    this.ispaused = true;
                    Time.timeScale = 0;
                }
            }

            // While paused, the help image is drawn as a button covering most of the screen.
            // Clicking it runs no code.
            if (ispaused && GUI.Button(new Rect(237, 245, 1683, 971), string.Empty, Helpstyle))
            {
            }
        }

        // Out-of-time panel. Promo and rate buttons open external links, Play Again reloads scene
        // 1 as RestartLevel does, and Main Menu loads scene 0.
        if (outOfTime)
        {
            GUI.DrawTexture(
                new Rect(-17, 595, 524, 940),
                featurebg
            );
            if (GUI.Button(new Rect(94, 744, 309, 319), string.Empty, game1))
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racing");
            }

            if (GUI.Button(new Rect(94, 1089, 309, 319), string.Empty, game2))
            {
                Application.OpenURL(
                    "https://play.google.com/store/apps/details?id=com.example.action"
                );
            }

            if (GUI.Button(new Rect(1647, 1131, 273, 322), string.Empty, rateus))
            {
                Application.OpenURL(
                    "https://play.google.com/store/apps/details?id=com.example.thisgame"
                );
            }

            // Rect derived from the reference size: x is 2048 - 1587.2 = 460.8, y is 1536 - 1382.4
            // = 153.6, and the size is 1120 by 268.8. The style is looked up by name in the
            // current skin.
            GUI.Label(
                new Rect(
                    originalWidth - (float) (originalWidth * 0.775),
                    originalHeight - (float) (originalHeight * 0.9),
                    (float) (originalWidth * 0.546875),
                    (float) (originalHeight * 0.175)
                ),
                string.Empty,
                "outoftime"
            );
            // Its y is 1536 - 960 = 576, which places it above the Main Menu button at y 913.
            if (GUI.Button(
                   new Rect(
                       originalWidth - 1533,
                       originalHeight - (float) (originalHeight * 0.625),
                       1014,
                       186
                   ),
                   "Play Again",
                   playagainbutton
               ))
            {
                PlayerPrefs.SetInt("Restart", 1);
                Application.LoadLevel(1);
            }

            if (GUI.Button(new Rect(originalWidth - 1532, originalHeight - 623, 1010, 192), "Main Menu", playagainbutton))
            {
                Application.LoadLevel(0);
            }

            if (GUI.Button(
                   new Rect(
                       originalWidth - 1214,
                       originalHeight - 428,
                       407,
                       460
                   ),
                   string.Empty,
                   moregamesbutton
               ))
            {
                // The more-games button only raises the displayads key.
                PlayerPrefs.SetInt("displayads", 1);
            }
        }

        // Crash panel, turned on by FixedUpdate. It has the same buttons and layout as the
        // out-of-time panel but lacks the outoftime label.
        if (crashed == true)
        {
            GUI.DrawTexture(
                new Rect(-17, 595, 524, 940),
                featurebg
            );
            if (GUI.Button(new Rect(94, 744, 309, 319), string.Empty, game1))
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racing");
            }

            if (GUI.Button(new Rect(94, 1089, 309, 319), string.Empty, game2))
            {
                Application.OpenURL(
                    "https://play.google.com/store/apps/details?id=com.example.action"
                );
            }

            if (GUI.Button(new Rect(1647, 1131, 273, 322), string.Empty, rateus))
            {
                Application.OpenURL(
                    "https://play.google.com/store/apps/details?id=com.example.thisgame"
                );
            }

            if (GUI.Button(
                   new Rect(
                       originalWidth - 1533,
                       originalHeight - (float) (originalHeight * 0.625),
                       1014,
                       186
                   ),
                   "Play Again",
                   playagainbutton
               ))
            {
                PlayerPrefs.SetInt("Restart", 1);
                Application.LoadLevel(1);
            }

            if (GUI.Button(new Rect(originalWidth - 1532, originalHeight - 623, 1010, 192), "Main Menu", playagainbutton))
            {
                Application.LoadLevel(0);
            }

            if (GUI.Button(
                   new Rect(
                       originalWidth - 1214,
                       originalHeight - 428,
                       407,
                       460
                   ),
                   string.Empty,
                   moregamesbutton
               ))
            {
                PlayerPrefs.SetInt("displayads", 1);
            }
        }

        // Drawn while the delayed next-level load is pending, at x 2048 - 1344 = 704 and y 640,
        // with width 742.4.
        if (nextLevel)
        {
            GUI.Label(
                new Rect(
                    originalWidth - (float) (originalWidth * 0.65625),
                    originalHeight - 896,
                    (float) (originalWidth * 0.3625),
                    185.6f
                ),
                string.Empty,
                "clear"
            );
        }

        GUI.matrix = svMat;
    }

    /// <summary>
    /// Zero-pads min and sec to two digits each, so 3 and 7 give 03:07. Minutes of 100 or more
    /// print all their digits.
    /// </summary>
    public virtual string FormatTime()
    {
        string result = null;
        if (min < 10)
        {
            result = "0" + min.ToString() + ":";
        }
        else
        {
            result = min.ToString() + ":";
        }

        if (sec < 10)
        {
            result = result + "0" + sec.ToString();
        }
        else
        {
            result = result + sec.ToString();
        }

        return result;
    }
}
