/*
 * Drives the in-game HUD. While the ball is alive and neither the ad panel nor the pause is on,
 * each frame raises the shared static Score, shows it, fades the music in and fires victory
 * particles at score milestones. When the game-over panel flag is set, it counts the shown score
 * up to the final value, then counts the best-score text up if the record was met, with a count-up
 * sound and a music fade-out. The collectable count shared through StaticClass steps the boost
 * button through its sprites, and pressing the button at ten or more starts a timed boost on the
 * three ball scripts. Mission flags read from PlayerPrefs decide whether a timer is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;


public class UIScript : MonoBehaviour
{
    public Text ScoreText;
    public Text ScoreTextInGameOverPanel;
    public Text BestTextInGameOverPanel;
    public Text TimerTextInCanvas;
    public Text MissionText;

    /// <summary>
    /// Shared run score, also read by WeaponGeneration to pick spawn rates; it grows per rendered
    /// frame, so at 60 fps and 0.03 per frame it gains about 1.8 per second.
    /// </summary>
    public static float Score;
    public static float ScoreIncreaser;
    public Transform canvas;

    /// <summary>
    /// Seconds of play, accumulated in FixedUpdate while the ball is alive.
    /// </summary>
    public static float Timer;


    public Sprite[] ButtonImages;
    public GameObject FastButton;
    public GameObject TutorialPanel;



    /// <summary>
    /// Filled in Start from the objects tagged Ball, SecondBall and ThirdBall; boost() sets and
    /// then resets their horizontal speed.
    /// </summary>
    private BallScript bs;
    private BallScript ss;
    private BallScript ts;

    public Camera MainCamera;

    /// <summary>
    /// Stays 0 unless a timed mission is current, then 9 or 11 seconds; if both conditions hold, 11
    /// wins because it is assigned last.
    /// </summary>
    private float TimerThreeshold;
    /// <summary>
    /// Next score milestone for particles: 50, then 100, 200, 300 and so on.
    /// </summary>
    private float scorethreeshold;
    /// <summary>
    /// Value shown while the game-over score counts up from 0.
    /// </summary>
    private int scoreForGameOverPanel;
    private int BestScoreInGameOverPanel;
    private int ScoreIncreaseRate;
    /// <summary>
    /// Integer score copied every playing frame, so it keeps the last value once play stops.
    /// </summary>
    private int ScoreFinalizer;

    private AudioSource AudioSource;
    private AudioSource AudioCamera;


    private bool isSoundPlayed;
    private bool isGameOverParticleSystemPlayed;
    private bool isGameOverMissionParticleSystemPlayed;

    void Awake()
    {
        // Count-up sound source, kept off until the game-over count starts.
        AudioCamera = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        AudioCamera.enabled = false;
        isGameOverParticleSystemPlayed = false;
        isGameOverMissionParticleSystemPlayed = false;
    }

    /// <summary>
    /// Hides the tutorial panel once the score reaches 10.
    /// </summary>
    IEnumerator FadeOutText()
    {
        if (Score >= 10)
        {
            TutorialPanel.SetActive(false);
            StopCoroutine(FadeOutText());
        }
        else
        {
            yield return null;
            // Checks again each frame until the score reaches 10.
            StartCoroutine(FadeOutText());
        }
    }

    // Use this for initialization
    void Start()
    {
        ScoreFinalizer = 0;


        ScoreIncreaser = 0.03f;
        scorethreeshold = 50;

        // PlayerPrefs.GetInt returns 0 for a missing key, so the timer text shows unless both
        // objective 16 and objective 28 are stored as nonzero.
        if (PlayerPrefs.GetInt("Objective" + 16) == 0 || PlayerPrefs.GetInt("Objective" + 28) == 0)
        {
            TimerTextInCanvas.gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Objective" + 16) == 0 && PlayerPrefs.GetInt("Objective" + 15) == 1)
        {
            TimerThreeshold = 9f;
        }

        if (PlayerPrefs.GetInt("Objective" + 28) == 0 && PlayerPrefs.GetInt("Objective" + 27) == 1)
        {
            TimerThreeshold = 11f;
        }

        Timer = 0;
        Score = 0;
        ScoreIncreaseRate = 1;
        isSoundPlayed = false;

        FastButton.gameObject.SetActive(false);

        // Each tag must match a scene object at Start, or the GetComponent call throws.
        bs = GameObject.FindGameObjectWithTag("Ball").GetComponent<BallScript>();
        ss = GameObject.FindGameObjectWithTag("SecondBall").GetComponent<BallScript>();
        ts = GameObject.FindGameObjectWithTag("ThirdBall").GetComponent<BallScript>();

        scoreForGameOverPanel = 0;
        AudioSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
        // Starting value for the best-score count-up on the game-over panel.
        BestScoreInGameOverPanel = PlayerPrefs.GetInt("Best");
        BestTextInGameOverPanel.text = PlayerPrefs.GetInt("Best").ToString();


        // The key is written at once, so the tutorial shows only on the first run.
        if (!PlayerPrefs.HasKey("FirstTime"))
        {
            TutorialPanel.SetActive(true);
            Debug.Log("active");
            PlayerPrefs.SetInt("FirstTime", 1);
            StartCoroutine(FadeOutText());
        }
    }

    void FixedUpdate()
    {
        if (StaticClass.isBallAlive)
        {
            Timer += Time.deltaTime;
            // && binds tighter than ||. An idle mission that is the current one (15→16, 27→28) turns
            // on the timer display.
            if (PlayerPrefs.GetInt("Objective" + 16) == 0 && PlayerPrefs.GetInt("Objective" + 15) == 1 || PlayerPrefs.GetInt("Objective" + 28) == 0 && PlayerPrefs.GetInt("Objective" + 27) == 1)
            {
                // Shows whole seconds until the threshold passes; with threshold 9, Timer 8.7
                // shows "Timer: 8" and Timer 9.2 blanks the text.
                if (Timer <= TimerThreeshold)
                {
                    TimerTextInCanvas.text = "Timer: " + ((int)Timer).ToString();
                }
                else
                {
                    TimerTextInCanvas.text = " ";
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (StaticClass.isBallAlive && !StaticClass.isAdPanelOn && !StaticClass.isGamePaused)
        {

            Score += ScoreIncreaser;

            ScoreText.text = ((int)(Score)).ToString();

            // Re-shows the boost button each frame while ten or more collectables are held.
            if (StaticClass.CollectableCount >= 10 && StaticClass.CollectableCount != 0)
            {
                FastButton.gameObject.SetActive(true);
            }
            ScoreFinalizer = (int)Score;

            // Music fades in by 0.01 per frame, about 100 frames from silence to full.
            if (AudioSource.volume != 1)
            {
                AudioSource.volume += 0.01f;
            }

            // At score 50 particles play and the milestone becomes 100; at 100 it becomes 200,
            // then 300.
            if (Score >= scorethreeshold)
            {
                playParticleSystem();
                if (scorethreeshold == 50)
                {
                    scorethreeshold = 100;
                }
                else
                {
                    scorethreeshold = scorethreeshold + 100;
                }
            }

        }

        else
        {
            // Hides the boost button while dead, paused or on the ad panel.
            FastButton.SetActive(false);
        }

        if (StaticClass.isGameOverPanelOn)
        {
            // Plays particles once per game over when the score ties or beats the stored best.
            if (Score >= PlayerPrefs.GetInt("Best") && !isGameOverParticleSystemPlayed)
            {
                playParticleSystem();
                isGameOverParticleSystemPlayed = true;
            }
            // Counts up by one per frame; from 500 it jumps to the final score, so a final 730
            // shows 0 to 499, then 730, and the counter ends at 731.
            if (scoreForGameOverPanel <= ScoreFinalizer)
            {
                // The count-up sound is turned on once, only when the sound setting is 1.
                if (!isSoundPlayed && PlayerPrefs.GetInt("Sound") == 1)
                {
                    isSoundPlayed = true;
                    AudioCamera.enabled = true;
                }
                if (scoreForGameOverPanel >= 500)
                {
                    scoreForGameOverPanel = ScoreFinalizer;
                }
                ScoreTextInGameOverPanel.text = scoreForGameOverPanel.ToString();
                scoreForGameOverPanel += ScoreIncreaseRate;
            }

            else if (ScoreFinalizer >= PlayerPrefs.GetInt("Best") && BestScoreInGameOverPanel <= ScoreFinalizer)
            {
                // Runs after the score count-up ends: when the final score meets the stored best,
                // the best text counts up one per frame from the stored best to the final score.
                BestTextInGameOverPanel.text = BestScoreInGameOverPanel.ToString();
                BestScoreInGameOverPanel += 1;
            }

            // The counter reaches the final score, or steps past it after the jump at 500 or for a
            // final score of 0, so the count-up sound stops.
            if (scoreForGameOverPanel >= ScoreFinalizer)
            {
                AudioCamera.enabled = false;
            }


           

            // Music fades out by 0.04 per frame, about 25 frames from full.
            if (AudioSource.volume != 0)
            {
                AudioSource.volume -= 0.04f;
            }

            // The flag below is set on every game-over frame, so mission particles can play only
            // on the first one.
            if (PlayerPrefs.GetInt("Objective" + MissionsScript.missionNo) == 1 && !isGameOverMissionParticleSystemPlayed)
            {
                playParticleSystem();
                
            }
             isGameOverMissionParticleSystemPlayed = true;
        }
    }



    /// <summary>
    /// Even counts 2 to 10 pick ButtonImages[0] to [4] and an animator trigger; other counts change
    /// nothing. The button appears at 2, and at 10 a two-second "Boost Available" message shows.
    /// </summary>
    public void onCollectableCollected()
    {
        if (StaticClass.CollectableCount == 2)
        {
            FastButton.SetActive(true);
            FastButton.GetComponent<Image>().sprite = ButtonImages[0];
            FastButton.GetComponent<Image>().SetNativeSize();
            FastButton.GetComponent<Animator>().SetTrigger("CollectedToFastButton");
        }

        else if (StaticClass.CollectableCount == 4)
        {
            FastButton.GetComponent<Image>().sprite = ButtonImages[1];
            FastButton.GetComponent<Image>().SetNativeSize();
            FastButton.GetComponent<Animator>().SetTrigger("fbTofb2");
        }

        else if (StaticClass.CollectableCount == 6)
        {
            FastButton.GetComponent<Image>().sprite = ButtonImages[2];
            FastButton.GetComponent<Image>().SetNativeSize();
            FastButton.GetComponent<Animator>().SetTrigger("fb2tofb3");
        }

        else if (StaticClass.CollectableCount == 8)
        {
            StaticClass.CollectableCount = 8;
            FastButton.GetComponent<Animator>().SetTrigger("fb3tofb4");
            FastButton.GetComponent<Image>().sprite = ButtonImages[3];
            FastButton.GetComponent<Image>().SetNativeSize();
        }

        else if (StaticClass.CollectableCount == 10)
        {
            FastButton.GetComponent<Animator>().SetTrigger("fb5toCollectedFastbutton");
            FastButton.GetComponent<Image>().sprite = ButtonImages[4];
            FastButton.GetComponent<Image>().SetNativeSize();
            MissionText.text = "Boost Available";
            StartCoroutine(DisappearText());
        }
    }

    /// <summary>
    /// Reloading the scene reruns Start, which resets Score and Timer.
    /// </summary>
    public void onClickGameOverReplay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public void onClickPlayButton()
    {
        SceneManager.LoadScene("GamePlay");
    }



    public void onClickAchievements()
    {
        
    }

    public void onClickShareButton()
    {
       
    }

    public void onClickLeaderBoard()
    {
    }

    public void onClickExitButton()
    {
        SceneManager.LoadScene("STB");

    }

    /// <summary>
    /// BoostCount rises on every press, even when no boost starts. A boost starts only with ten or
    /// more collectables and none running; it spends them all and sets sprite 5, so ButtonImages
    /// needs at least six entries.
    /// </summary>
    public void onClickFastModeButton()
    {
        StaticClass.BoostCount++;
        if (StaticClass.CollectableCount >= 10)
        {
            if (!StaticClass.inBoost)
            {
                FastButton.gameObject.SetActive(false);
                StaticClass.inBoost = true;
                StaticClass.inactiveWeapon = false;
                StaticClass.CollectableCount = 0;
                StartCoroutine(boost());

            }
            FastButton.GetComponent<Image>().sprite = ButtonImages[5];
            FastButton.GetComponent<Image>().SetNativeSize();

        }


    }

    /// <summary>
    /// Speeds all three balls to 1.5 for three seconds, calls setHorizontal on each, then sets
    /// inactiveWeapon three seconds after the boost ends.
    /// </summary>
    IEnumerator boost()
    {
        bs.horizontalSpeed = 1.5f;
        ss.horizontalSpeed = 1.5f;
        ts.horizontalSpeed = 1.5f;
        yield return new WaitForSeconds(3);
        bs.setHorizontal();
        ss.setHorizontal();
        ts.setHorizontal();
        StaticClass.inBoost = false;
        yield return new WaitForSeconds(3);
        StaticClass.inactiveWeapon = true;
    }

    /// <summary>
    /// Plays this object's own AudioSource only when the sound setting is 1.
    /// </summary>
    public void onClickButtonSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Calls ProduceParticleSystem on every object tagged VictoryParticleSystem, passing this UI
    /// object.
    /// </summary>
    void playParticleSystem()
    {
        GameObject[] ParticleSystems = GameObject.FindGameObjectsWithTag("VictoryParticleSystem");
        foreach (GameObject go in ParticleSystems)
        {
            go.GetComponent<ParticleSystemScript>().ProduceParticleSystem(gameObject);
        }
    }

    /// <summary>
    /// Clears the mission message two seconds after it was set.
    /// </summary>
    IEnumerator DisappearText()
    {
        yield return new WaitForSeconds(2);
        MissionText.text = " ";
    }

}
