/*
 * Runs one play session per scene load. Awake picks a random starting color and reads the saved
 * scores and tutorial flag. Each Update then switches between menu and game music, starts spline
 * movement, ramps ball speed and begins the color cycle. On death it stops the music, stores the
 * highscore and last score once, and reloads the active scene after restartDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public int score = 0;
    public int speedScore = 0;
    public float ballSpeed = 1f;
    public float ballMaxSpeed = 2.5f;
    private float ballStartSpeed = 1f;
    private int maxSpeedScore = 200;

    public SplineController splineController;
    public bool gameStarted;
    public bool dead;
    public Color currentColor;
    public List<Color> colorsList;
    public float colorChangeDelay = 5f;
    public int currentObstacleNumber = 1;
    public int splineNodeCount;
    [HideInInspector] public int splinePositionNumber;
    public List<Vector3> splinePointsPositionList;
    public List<Quaternion> splinePointsRotationList;
    public List<Transform> activeObstaclesList;

    public string highscoreKey = "Highscore";
    public string lastScoreKey = "LastScore";
    public string tutorialKey = "Tutorial";
    public string lowPowerModeKey = "LowPowerMode";

    public int highscore = 0;
    public float lastScore = 0;
    public bool showNewHighscoreText;
    private readonly float restartDelay = 2.5f;
    public bool tutorialShown;

    private bool showTutorialOnFirstStart;
    private bool highscoreSet;
    private bool startedColorChange;
    private Color nextColor;
    private Color currentColorTemp;
    private int currentColorNum;

    private float timeOfDeath;
    private bool moveStartSet = false;

    private SoundController sC;

    /// <summary>
    /// Runs once per app launch, before the first scene, so the tutorial and first-game keys
    /// survive scene reloads within a session but are cleared on each new launch.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void OnBeforeSceneLoadRuntimeMethod()
    {
        if (PlayerPrefs.HasKey("FirstGamePlayed"))
        {
            PlayerPrefs.DeleteKey("FirstGamePlayed");
        }
        if (PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.DeleteKey("Tutorial");
        }
    }

    void Awake()
    {
        // colorsList needs at least one color; the int overload of Random.Range excludes Count, so
        // the index stays in range.
        currentColorNum = Random.Range(0, colorsList.Count);
        currentColor = colorsList[currentColorNum];
        currentColorTemp = currentColor;
        ballStartSpeed = ballSpeed;

        if (PlayerPrefs.HasKey(highscoreKey))
        {
            highscore = PlayerPrefs.GetInt(highscoreKey);
        }
        else
        {
            highscore = 0;
        }

        if (PlayerPrefs.HasKey(lastScoreKey))
        {
            lastScore = PlayerPrefs.GetInt(lastScoreKey);
        }
        else
        {
            lastScore = 0;
        }

        if (PlayerPrefs.HasKey(tutorialKey))
        {
            tutorialShown = true;
        }
        else if(lastScore > 1 && PlayerPrefs.HasKey("FirstGamePlayed"))
        {
            PlayerPrefs.SetInt(tutorialKey, 1);
            tutorialShown = true;
        }
        else
        {
            tutorialShown = false;
        }
    }

    void Start()
    {
        sC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();
    }

    void Update()
    {
        if (gameStarted)
        {
            if (sC.bgMusicMainMenu.isPlaying)
            {
                sC.bgMusicMainMenu.Stop();
            }
            if(sC.bgMusic.isPlaying == false && dead == false)
            {
                sC.bgMusic.Play();
                sC.ballStartSond.Play();
            }
            if (!moveStartSet && tutorialShown)
            {
                splineController.startMoving = true;
                moveStartSet = true;
            }
        }
        else
        {
            if(sC.bgMusicMainMenu.isPlaying == false)
            {
                sC.bgMusicMainMenu.Play();
            }
        }

        if (gameStarted && !dead && tutorialShown)
        {
            // This is refreshed on every living frame, so after death it holds the time of the
            // last living frame, which the restart delay counts from.
            timeOfDeath = Time.timeSinceLevelLoad;

            if (!startedColorChange)
            {
                StartCoroutine(ChangeColorAfterTime(colorChangeDelay));
                startedColorChange = true;
            }

            if (score > maxSpeedScore)
            {
                ballSpeed = ballMaxSpeed;
            }
            else
            {
                // The ramp is linear: with base 1, max 2.5 and maxSpeedScore 200, each speedScore
                // point adds 0.0125, so 100 gives 2.25 and 120 or more is capped at 2.5.
                ballSpeed = Mathf.Min(ballMaxSpeed, ballStartSpeed + (speedScore * (ballMaxSpeed / maxSpeedScore)));
            }
        }

        if (dead)
        {
            if(sC.bgMusic.isPlaying == true)
            {
                sC.bgMusic.Stop();
            }

            if (Time.timeSinceLevelLoad - timeOfDeath > restartDelay)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }

            splineController.mSplineInterp.enabled = false;

            // highscoreSet makes the death sound and saves happen once per death, not on every
            // frame until the reload.
            if (!highscoreSet)
            {
                sC.deathSound.Play();
                // This marks that a game has been played this session, which Awake checks on the
                // next load.
                PlayerPrefs.SetInt("FirstGamePlayed", 1);
                if (PlayerPrefs.HasKey(highscoreKey))
                {
                    // Only a higher score replaces a stored highscore; a missing key always takes
                    // the current score.
                    if (PlayerPrefs.GetInt(highscoreKey) < score)
                    {
                        highscore = score;
                        PlayerPrefs.SetInt(highscoreKey, highscore);
                    }
                }
                else
                {
                    highscore = score;
                    PlayerPrefs.SetInt(highscoreKey, highscore);
                }
                PlayerPrefs.SetInt(lastScoreKey, score);
                highscoreSet = true;
            }
        }
    }

    /// <summary>
    /// Each pass advances to the next color, wrapping to 0 after the last, and blends from the
    /// previous color to it over delayTime seconds.
    /// </summary>
    IEnumerator ChangeColorAfterTime(float delayTime)
    {
        while (true)
        {
            currentColorNum++;
            if (currentColorNum >= colorsList.Count)
            {
                currentColorNum = 0;
            }
            nextColor = colorsList[currentColorNum];

            float t = 0;
            while (t < delayTime)
            {
                currentColor = Color.Lerp(currentColorTemp, nextColor, (t / delayTime));
                yield return null;
                t += Time.deltaTime;
            }

            // The finished target becomes the next blend's start, so the colors chain without a
            // jump.
            currentColorTemp = nextColor;
        }
    }
}
