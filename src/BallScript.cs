/*
 * Drives one of the game's balls: each physics step moves it toward a point that advances
 * horizontally and swings on a sine wave around the midpoint of two bars, with speed set by the
 * score. Trigger contacts end the run on a weapon, or collect points on a collectable. On death it
 * shows either a revive offer (online, first death), a lives panel (offline, with lives left), or
 * the game-over path. Several balls run this script, so the synced ball alone plays audio, ads and
 * the death sequence. Static and PlayerPrefs flags keep the shared results from being recorded
 * twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BallScript : MonoBehaviour
{
    public float horizontalSpeed;
    public float VerticalSpeed;
    public float amplitude;

    /// <summary>
    /// Vertical centre of the sine path; Start recomputes it as the midpoint of the two bars' y
    /// values.
    /// </summary>
    public float bar1Pos = 2f;
    public GameObject SyncedBall;

    public GameObject VideoAd;
    /// <summary>
    /// Stays false until the connectivity request in Start finishes, so a death before that takes
    /// the offline lives path.
    /// </summary>
    private bool isConnected;

    private SmoothFollow2D sf;

    public GameObject LifeRemainingPanel;

    public GameObject NoLifePanel;

    /// <summary>
    /// Target point the velocity steers toward; x grows by horizontalSpeed each physics step and y
    /// is recomputed from the sine wave.
    /// </summary>
    public Vector3 tempPosition;

    public GameObject particle1;

    public GameObject Tail;

    private UIScript UIScript;

    private PlayerScript PlayerScript;

    public GameObject AdPanel;

    private Vector3 StartPosition;

    /// <summary>
    /// Per-ball latch, because FixedUpdate calls OnBallDeath on every step once the ball is dead.
    /// </summary>
    bool isParticleSystemPlayed;

    public AudioClip CollectableClip;
    public AudioClip DeathClip;

    private AudioSource AudioSource;

    /// <summary>
    /// Static, so the guard is shared by every ball instance; each ball's Start sets it back to
    /// false.
    /// </summary>
    private static bool isValuesDisplayedInGameOverPanel;
    public GameObject bar;
    public GameObject bar1;
    public GameObject GameOverPanel;
    public GameObject Bars;

    /// <summary>
    /// Indexed by the saved "BallSprite" value.
    /// </summary>
    public Sprite[] BallSprites;

    public GameObject Bar0;
    public GameObject Bar1;
    public GameObject Bar2;
    public GameObject Bar3;
    public GameObject Transparent;

    public Text SwitchesText;
    public Text TotalSwitchesText;
    public Text BestText;
    public Text ScoreText;

    public Text ScoreTextInCanvas;

    public Text LifeIndicatorText;
    public Text LifeRemainingPanelText;

    public ParticleSystem CollectableParticleObject;

    // Use this for initialization
    void Start ()
    {
        LifeRemainingPanel.SetActive(false);
        AdPanel.SetActive(false);
        isValuesDisplayedInGameOverPanel = false;

        // The first ball uses its own AudioSource; the other balls play through the one on the
        // object tagged "Ball".
        if (gameObject.name == "FirstBall") AudioSource = GetComponent<AudioSource>();
        else AudioSource = GameObject.FindGameObjectWithTag("Ball").GetComponent<AudioSource>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so a player who has never set "Sound"
        // starts muted.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            GameObject.Find("Audio Source").GetComponent<AudioSource>().mute = true;
        }
        // Example: bars at y = 4 and y = -2 give a centre of 1, so an amplitude of 2 keeps the
        // ball between -1 and 3.
        bar1Pos = (bar.transform.position.y + bar1.transform.position.y) / 2;

        tempPosition.z = 1f;

        GameOverPanel.gameObject.SetActive(false);

        sf = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SmoothFollow2D>();
        UIScript = GameObject.Find("Canvas").GetComponent<UIScript>();
        PlayerScript = GameObject.FindGameObjectWithTag("Ball").GetComponent<PlayerScript>();
        isParticleSystemPlayed = false;

        setBallSprite();

        // Seeds the ad counter at 1 so the modulo check in OnTriggerEnter2D first fires on the
        // seventh counted hit.
        if(!PlayerPrefs.HasKey("AdFrequency"))PlayerPrefs.SetInt("AdFrequency", 1);
        StartCoroutine(checkInternetConnection((isConnected) => {
        }));
    }

    /// <summary>
    /// Uses the request's error only to decide connectivity; the result lands in the isConnected
    /// field as well as the callback.
    /// </summary>
    IEnumerator checkInternetConnection(Action<bool> action)
    {

        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
            isConnected = false;
        }
        else
        {
            action(true);
            isConnected = true;
        }
    }

    void FixedUpdate()
    {
        if (StaticClass.isBallAlive)
        {
            // x accumulates per fixed step, so 0.2 per step moves the target 10 units over 50
            // steps.
            tempPosition.x = tempPosition.x + horizontalSpeed;
            tempPosition.y = Mathf.Sin(Time.realtimeSinceStartup * VerticalSpeed) * amplitude + bar1Pos;
            // The velocity is the remaining offset to the target, so the ball closes in faster the
            // further it lags; assigning it to a Rigidbody2D drops z.
            Vector3 vel = tempPosition - transform.position;
            GetComponent<Rigidbody2D>().velocity = vel;
            setHorizontal();

        } else
        {
            OnBallDeath();
        }
    }

    /// <summary>
    /// Runs on every ball instance, so apart from the synced-ball checks each ball that touches a
    /// weapon runs the death branch.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(StaticClass.inactiveWeapon && other.gameObject.tag == "Weapon")
        {
            if (gameObject == PlayerScript.getSyncedBall())
            {
                // The count is read before it is increased, so with the seed of 1 the ad shows on
                // hits 7, 14, 21 and so on, unless "NoAds" was set by a purchase.
                if (PlayerPrefs.GetInt("AdFrequency") % 7 == 0 && PlayerPrefs.GetInt("NoAds") == 0)
                {
                    VideoAd.SetActive(true);
                    VideoAd.GetComponent<UnityAdsButton>().ShowAd();

                }
                PlayerPrefs.SetInt("AdFrequency", PlayerPrefs.GetInt("AdFrequency") + 1);
            }
            

            if (isConnected)
            {
                // Online, the revive offer appears only once per run; onClickLifeButton sets the
                // flag back to true after a revive.
                if (StaticClass.isFirstTimeDeath)
                {
                    GameObject[] m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Weapon");
                    for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
                    {
                        m_SetInActiveWeapons[i].SetActive(false);
                    }
                    m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Collectable");
                    for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
                    {
                        m_SetInActiveWeapons[i].SetActive(false);
                    }
                    PlayerScript.TutorialText.text = " ";
                    StaticClass.isFirstTimeDeath = false;
                    AdPanel.SetActive(true);
                    LifeIndicatorText.text = PlayerPrefs.GetInt("NoOfLives").ToString();
                    // A time scale of zero stops FixedUpdate, which freezes the run while the
                    // panel waits for a button.
                    Time.timeScale = 0;
                    StaticClass.isAdPanelOn = true;
                    GameObject.FindGameObjectWithTag("Ball").SetActive(false);
                    GameObject.FindGameObjectWithTag("SecondBall").SetActive(false);
                    GameObject.FindGameObjectWithTag("ThirdBall").SetActive(false);

                }
                else
                {
                    onClickSkipButton();
                }
            } else
            {
                // Offline, a revive is possible only with a stored life; with none the run ends at
                // once.
                if (PlayerPrefs.GetInt("NoOfLives") >= 1)
                {
                    GameObject[] m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Weapon");
                    for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
                    {
                        m_SetInActiveWeapons[i].SetActive(false);
                    }
                    m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Collectable");
                    for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
                    {
                        m_SetInActiveWeapons[i].SetActive(false);
                    }
                    Time.timeScale = 0;
                    GameObject.FindGameObjectWithTag("Ball").SetActive(false);
                    GameObject.FindGameObjectWithTag("SecondBall").SetActive(false);
                    GameObject.FindGameObjectWithTag("ThirdBall").SetActive(false);
                    LifeRemainingPanel.SetActive(true);
                    LifeRemainingPanelText.text = PlayerPrefs.GetInt("NoOfLives").ToString();
                    StaticClass.isAdPanelOn = true;
                } else {
                    onClickSkipButton();
                }
            }
        }
        if (other.gameObject.tag == "Collectable")
        {
            // Plays only when sound is on and only from the synced ball, so one pickup is heard
            // once however many balls overlap it.
            if(PlayerPrefs.GetInt("Sound") == 1)
            {
                if(gameObject == PlayerScript.getSyncedBall())
                {
                    AudioSource.clip = CollectableClip;
                    AudioSource.Play();
                }       
            }
            TextPopper.Instance.CreatePopupText(other.gameObject.transform.position);
            // Each collectable adds 5 points, spawns a popup and a particle at this ball, and is
            // destroyed so it cannot be counted again.
            UIScript.Score += 5;
            StaticClass.CollectableCount++;
            UIScript.onCollectableCollected();
            Instantiate(CollectableParticleObject, transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Safe to call from every FixedUpdate and from onClickSkipButton; the latch makes the effects
    /// run once per ball.
    /// </summary>
    void OnBallDeath()
    {
        if (!isParticleSystemPlayed) {            
            GenerateParticleSystem();
            PlayerScript.TutorialText.text = " ";
            isParticleSystemPlayed = true;
        }
    }

	void GenerateParticleSystem()
    {
        // Only the synced ball spawns the explosion, shakes the camera and starts the end
        // sequence, so the balls together produce one game over.
        if(gameObject == PlayerScript.getSyncedBall())
        {
            
            Instantiate(particle1, gameObject.transform.position, Quaternion.identity);
            StaticClass.ShakeCamera();
            // Started by name so the string form of StopCoroutine can match it.
            StartCoroutine("WaitThreeSeconds");

        }       
    }

    /// <summary>
    /// Deactivates rather than destroys the remaining weapons and collectables, and blanks the
    /// in-run texts before the game-over panel appears.
    /// </summary>
    void DestroyOtherGameObjects()
    {
        GameObject[] m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Weapon");
        for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
        {
            m_SetInActiveWeapons[i].SetActive(false);
        }
        m_SetInActiveWeapons = GameObject.FindGameObjectsWithTag("Collectable");
        for (int i = 0; i < m_SetInActiveWeapons.Length; i++)
        {
            m_SetInActiveWeapons[i].SetActive(false);
        }
        PlayerScript.SwitchesText.text = " ";
        MissionsScript.ms.MissionText.text = " ";
        ScoreTextInCanvas.gameObject.SetActive(false);       
    }


    void DisplayValuesIntoGameOverPanel()
    {       
        // Both the death coroutine and the skip button call this. The guard, shared by the three
        // balls, keeps the switches from being added to "TotalSwitches" twice. For example, 12
        // switches on top of 300 saves 312.
        if (!isValuesDisplayedInGameOverPanel)
        {
            int currentSwitchesCount = PlayerScript.switches;            
            int prevTotalSwitches = PlayerPrefs.GetInt("TotalSwitches");
            int totalSwitches = currentSwitchesCount + prevTotalSwitches;
            PlayerPrefs.SetInt("TotalSwitches", totalSwitches);

            SwitchesText.text = currentSwitchesCount.ToString();
            TotalSwitchesText.text = totalSwitches.ToString();
            if (PlayerPrefs.GetInt("Best") < UIScript.Score)
            {
                PlayerPrefs.SetInt("Best", (int)UIScript.Score);
            }
            else
            {
                BestText.text = PlayerPrefs.GetInt("Best").ToString();
            }
            MissionsScript.setToggleInGameOverPanel();
            isValuesDisplayedInGameOverPanel = true;
        }       
    }

    public void setHorizontal()
    {
        // Outside boost the score grows at 0.03 per step and the speed follows score bands; during
        // boost the score grows four times faster and the speed is left unchanged.
        if (!StaticClass.inBoost)
        {
            UIScript.ScoreIncreaser = 0.03f;
            // A score of exactly 15 or 50 matches no branch, so the previous speed is kept for
            // that step.
            if (UIScript.Score < 15)
            {
                horizontalSpeed = 0.2f;
            }
            else if (UIScript.Score < 50 && UIScript.Score > 15)
            {
                horizontalSpeed = 0.3f;
                // Called on every step while the score is between 15 and 50, not just once when it
                // enters that band.
                sf.changeCameraPerspective(1);
            }
            else if (UIScript.Score > 50)
            {
                horizontalSpeed = 0.4f;
            }
        }
        else
        {
            UIScript.ScoreIncreaser = 0.12f;
        }

    }

    /// <summary>
    /// Hides this ball's sprite and trail, clears the field, then waits one second of scaled time
    /// before showing the game-over panel and deactivating the ball.
    /// </summary>
    private IEnumerator WaitThreeSeconds()
    {
        if (gameObject == PlayerScript.getSyncedBall())
        {
            if (gameObject == PlayerScript.FirstBall)
            {
                PlayerScript.FirstBall.GetComponent<SpriteRenderer>().sprite = null;
                PlayerScript.FirstBall.GetComponent<TrailRenderer>().enabled = false;
            } else
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = null;
                gameObject.GetComponent<TrailRenderer>().enabled = false;
            }
           
            DestroyOtherGameObjects();            
            // WaitForSeconds uses scaled time, so this wait would not finish while the time scale
            // is zero.
            yield return new WaitForSeconds(1);
            Bar0.SetActive(false);
            Bar1.SetActive(false);
            Bar2.SetActive(false);
            Bar3.SetActive(false);
            Transparent.SetActive(false);
            GameOverPanel.SetActive(true);
            StaticClass.isGameOverPanelOn = true;
            DisplayValuesIntoGameOverPanel();
            // Deactivating the ball comes last, after the panel values have been written.
            gameObject.SetActive(false);
        }
        else
        {
            StopCoroutine("WaitThreeSeconds");
        }
    }


    public void setBallSprite()
    {
        // Only the ball named "FirstBall" takes the chosen skin; a saved index outside the array
        // leaves the sprite unchanged.
        if(gameObject.name == "FirstBall")
        {
            for(int i = 0;i <  BallSprites.Length; i++)
            {
                if(PlayerPrefs.GetInt("BallSprite") == i)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = BallSprites[i];
                }
            }
        }
       
    }

    public Sprite getBallSprite()
    {
        // Indexes directly, so a saved value outside the array's range throws here.
        return BallSprites[PlayerPrefs.GetInt("BallSprite")];
    }

    /// <summary>
    /// Ends the run: called directly when no revive is possible and from the panels' skip and
    /// cancel buttons.
    /// </summary>
    public void onClickSkipButton()
    {
        // Time must run again and the balls must be active before OnBallDeath starts the end
        // coroutine, because Unity cannot start a coroutine on an inactive object.
        Time.timeScale = 1;
        PlayerScript.FirstBall.SetActive(true);
        PlayerScript.SecondBall.SetActive(true);
        PlayerScript.ThirdBall.SetActive(true);
        PlayerScript.ThirdBall.GetComponent<SpriteRenderer>().sprite = null;
        PlayerScript.FirstBall.GetComponent<TrailRenderer>().enabled = false;
        PlayerScript.SecondBall.GetComponent<TrailRenderer>().enabled = false;
        PlayerScript.ThirdBall.GetComponent<TrailRenderer>().enabled = false;
        AdPanel.SetActive(false);
        OnBallDeath();
        GameOverPanel.SetActive(true);
        StaticClass.isGameOverPanelOn = true;
        DisplayValuesIntoGameOverPanel();
        // Counts a get-out only while "Objective10" is 1 and "Objective11" is still 0.
        if (PlayerPrefs.GetInt("Objective" + 11) == 0)
        {
            if (PlayerPrefs.GetInt("Objective" + 10) == 1)
            {
                int m_GetOutCount = PlayerPrefs.GetInt("GetOutCount") + 1;
                PlayerPrefs.SetInt("GetOutCount", m_GetOutCount);
            }
        }

        Handheld.Vibrate();
        // Clearing the target stops the camera from following the dead ball.
        sf.m_Target = null;
        StaticClass.isAdPanelOn = false;
        // With this flag false, every ball's FixedUpdate now goes to OnBallDeath instead of
        // moving.
        StaticClass.isBallAlive = false;
        AudioSource.clip = DeathClip;
        if (PlayerPrefs.GetInt("Sound") == 1) AudioSource.Play();
        #region PlayGames Leaderboard

        if (Social.localUser.authenticated)
        {
            // The score is reported only for a signed-in user, and the callback writes the outcome
            // into the score text.
            Social.ReportScore((long)UIScript.Score, GPGSIds.leaderboard_best_score, (bool success) => {
                if (success)
                {
                    ScoreTextInCanvas.text = "Success";
                }
                else
                {
                    ScoreTextInCanvas.text = "Failed";
                }

            });
        }
        #endregion



    }
        


    public void onClickLeaderBoards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }


    /// <summary>
    /// Spends one stored life, brings back the balls, re-arms the one-time revive offer and resumes
    /// time; with no lives it shows the no-life panel instead.
    /// </summary>
    public void onClickLifeButton()
    {
        if (PlayerPrefs.GetInt("NoOfLives") > 0)
        {
            if (PlayerPrefs.GetInt("NoOfLives") > 0)
            {
                PlayerPrefs.SetInt("NoOfLives", PlayerPrefs.GetInt("NoOfLives") - 1);
            }
            else if (PlayerPrefs.GetInt("NoOfLives") < 0)
            {
                PlayerPrefs.SetInt("NoOfLives", 0);
            }
            PlayerScript.FirstBall.SetActive(true);
            PlayerScript.SecondBall.SetActive(true);
            PlayerScript.ThirdBall.SetActive(true);
            StaticClass.isAdPanelOn = false;
            StaticClass.isFirstTimeDeath = true;
            AdPanel.SetActive(false);
            LifeRemainingPanel.gameObject.SetActive(false);
            Time.timeScale = 1;
            LifeIndicatorText.text = PlayerPrefs.GetInt("NoOfLives").ToString();
        }  else
        {
            NoLifePanel.SetActive(true);
        }
    }

    public void onClickCancelButtonOfNoLifeIndicatorPanel()
    {
        NoLifePanel.SetActive(false);
    }

    /// <summary>
    /// Declining the revive hides the panel and ends the run.
    /// </summary>
    public void onClickCancelButtonLifeRemainingPanel()
    {
        LifeRemainingPanel.SetActive(false);
        onClickSkipButton();

    }
}
