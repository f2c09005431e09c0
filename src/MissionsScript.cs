/*
 * Tracks one of fifty missions at a time. It shows the mission's text, tests its goal every frame
 * and saves completion in PlayerPrefs under the keys Objective1 to Objective50. Start must run
 * first: it stores the static instance, seeds the keys on first launch, builds MissionTable, then
 * picks the lowest incomplete mission and copies it into the static missionNo. Update calls
 * setMission for that number until its key reads 1, then grants the player 25 switches once and
 * disables itself. Goals read UIScript, StaticClass, the player's switch count and stored
 * PlayerPrefs values. Each completion starts a coroutine that fires victory particles and blanks
 * the text after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Meant as a single scene instance: Start overwrites the static ms, so with two instances the last
/// one to start is the one setToggleInGameOverPanel uses.
/// </summary>
public class MissionsScript : MonoBehaviour {

    /// <summary>
    /// Shows the current mission text, then "Mission Done" or the award message, and finally a
    /// single space once the coroutine clears it.
    /// </summary>
    public Text MissionText;
    /// <summary>
    /// Only the AudioSource on this text's object is used; Update enables it when a mission is done
    /// and the Sound preference is 1.
    /// </summary>
    public Text ScoreTextForMissionSound;
    /// <summary>
    /// This and the next two fields are touched only by setToggleInGameOverPanel, and only when the
    /// tracked mission has been completed.
    /// </summary>
    public Image MissionCompleteImage;
    public Text MissionCompleteText;
    public Text Objective2Text;
    /// <summary>
    /// Index 0 holds a blank entry so that mission n sits at index n, and index 51 a blank entry for
    /// after the last mission. After setMissions it holds 52 entries.
    /// </summary>
    List<string> MissionTable;
    /// <summary>
    /// Found in Start on the object tagged Ball; its switches count feeds most goals and also
    /// receives the 25-switch reward.
    /// </summary>
    PlayerScript playerScript;
    /// <summary>
    /// MissionNumber is the tracked mission, 1 to 50, or 51 once all are done. TotalSwitches is the
    /// stored lifetime count, read once in Start and added to this run's count by the lifetime
    /// goals. switches is the last player count seen by missions 16 and 28, zeroed in Start.
    /// </summary>
    int MissionNumber, TotalSwitches,switches;
    /// <summary>
    /// Static copy of MissionNumber so the static setToggleInGameOverPanel can read it without an
    /// instance.
    /// </summary>
    public static int missionNo;
    /// <summary>
    /// Assigned in Start; until then it is null, so setToggleInGameOverPanel must not be called
    /// earlier.
    /// </summary>
    public static MissionsScript ms;
    AudioSource MissionAudio;


    // Use this for initialization
    void Start() {
        ms = this;
        MissionAudio = ScoreTextForMissionSound.gameObject.GetComponent<AudioSource>();
        playerScript = GameObject.FindGameObjectWithTag("Ball").GetComponent<PlayerScript>();
        MissionTable = new List<string>();
        TotalSwitches = PlayerPrefs.GetInt("TotalSwitches");
        isGameRunningForTheFirstTime();
        // The table must be filled before the search: with an empty table the loop bound is 0 and
        // the search would return 51 at once.
        setMissions();
        // Example: with Objective1 to Objective3 stored as 1 and Objective4 as 0, MissionNumber
        // becomes 4 and the text shows "Mission4:   Score 50".
        MissionNumber = searchForCompleteMissions();
        missionNo = MissionNumber;
        // The index equals the mission number because of the blank at index 0; at 51 the trailing
        // blank is shown.
        MissionText.text = MissionTable[MissionNumber];
        switches = 0;
    }

    /// <summary>
    /// Shows the completion image and text only if the mission tracked since Start is stored as 1.
    /// It also shows the next mission's name, indented by two tabs. With missionNo 51 the key
    /// Objective51 is read; no branch in setMission writes it, so the block is skipped and index
    /// 52, past the table's end, is not read.
    /// </summary>
    public static void setToggleInGameOverPanel() {
        if(PlayerPrefs.GetInt("Objective" + missionNo) == 1) {
            ms.MissionCompleteImage.gameObject.SetActive(true);
            ms.MissionCompleteText.gameObject.SetActive(true);
            ms.Objective2Text.text = "\t\t" + ms.MissionTable[missionNo + 1];
        }
    }
    /// <summary>
    /// A missing GameInitialKey marks a first launch: Objective1 to Objective50 are written as 0
    /// and the marker is then set, so later launches keep saved progress.
    /// </summary>
    void isGameRunningForTheFirstTime() {
        if(!PlayerPrefs.HasKey("GameInitialKey")) {
            for(int i = 1; i <= 50; i++) {
                PlayerPrefs.SetInt("Objective" + i, 0);
            }
            PlayerPrefs.SetInt("GameInitialKey", 1);
        }

    }
    /// <summary>
    /// Scans from 1 up to the table count, 52 after setMissions, and returns the first mission
    /// whose key reads 0. When 1 to 50 are all 1, i reaches 51. Objective51 is not written here, so
    /// GetInt returns its default 0 and 51 comes back from inside the loop, the same value as the
    /// fallback after it.
    /// </summary>
    int searchForCompleteMissions() {
        for(int i = 1; i <= MissionTable.Count; i++) {
            if(PlayerPrefs.GetInt("Objective" + i) == 0) {
                return i;
            }
        }
        return 51;
    }
    /// <summary>
    /// Position n in the table must match the branch i == n in setMission and the key Objective n.
    /// Inserting or reordering entries changes which goal each text describes. A second call would
    /// append another 52 entries.
    /// </summary>
    void setMissions() {
        MissionTable.Add(" ");
        MissionTable.Add("Mission1:   Score 10 " );
        MissionTable.Add("Mission2:   25 Switches");
        MissionTable.Add("Mission3:   Use boost");
        MissionTable.Add("Mission4:   Score 50");
        MissionTable.Add("Mission5:   Get out under 15 " );
        MissionTable.Add("Mission6:   Score 100");
        MissionTable.Add("Mission7:   50 Switches" );
        MissionTable.Add("Mission8:   Score 150 No Boost");
        MissionTable.Add("Mission9:   Unlock Ball 1");
        MissionTable.Add("Mission10: 10 Switches Under 5 ");
        MissionTable.Add("Mission11: Get Out 5 Times");
        MissionTable.Add("Mission12: 100 Switches");
        MissionTable.Add("Mission13: 20 Switches Under 10" );
        MissionTable.Add("Mission14: Total Switches 1000");
        MissionTable.Add("Mission15: Score 500" );
        MissionTable.Add("Mission16: Don't Switches for 9 seconds " );
        MissionTable.Add("Mission17: 250 Switches" );
        MissionTable.Add("Mission18: Unlock Ball 2" );
        MissionTable.Add("Mission19: 250 Score No Boost" );
        MissionTable.Add("Mission20: Beat Your Best");
        MissionTable.Add("Mission21: Total Switches 5000");
        MissionTable.Add("Mission22: 70 Switches Under 100");
        MissionTable.Add("Mission23: Score 750");
        MissionTable.Add("Mission24: Perform Exact 175 Switches");
        MissionTable.Add("Mission25: 400 Score No Boost");
        MissionTable.Add("Mission26: Unlock Ball 3");
        MissionTable.Add("Mission27: Switches 500");
        MissionTable.Add("Mission28: Don't Switch for 11Seconds");
        MissionTable.Add("Mission29: Score 1000");
        MissionTable.Add("Mission30: Perform Exact 320 Switches" );
        MissionTable.Add("Mission31: 600 Score No Boost");
        MissionTable.Add("Mission32: Unlock Ball 4");
        MissionTable.Add("Mission33: Score 1250");
        MissionTable.Add("Mission34: Switches 750" );
        MissionTable.Add("Mission35: Total Switches 10000");
        MissionTable.Add("Mission36: 125 Switches Under 250");
        MissionTable.Add("Mission37: 250 Switches Under 400");
        MissionTable.Add("Mission38: Use Boost 10 Times");
        MissionTable.Add("Mission39: Score 1500");
        MissionTable.Add("Mission40: Switches 1000");
        MissionTable.Add("Mission41: 500 Switches Under 600");
        MissionTable.Add("Mission42: Total Swtiches 15000");
        MissionTable.Add("Mission43: Score 2000");
        MissionTable.Add("Mission44: Switches 1250");
        MissionTable.Add("Mission45: Beat your Best");
        MissionTable.Add("Mission46: Score 3500");
        MissionTable.Add("Mission47: 350 Switches Under 750");
        MissionTable.Add("Mission48: Total Switches 25000");
        MissionTable.Add("Mission49: Score 5000");
        MissionTable.Add("Mission50: Swtiches 1500");
        // A blank entry after the last mission: the text once all fifty are done.
        MissionTable.Add(" ");

    }

    // Update is called once per frame
    void Update() {
        // Reads the tracked mission's stored flag every frame. While it is 0 the goal is tested;
        // at MissionNumber 51 setMission matches no branch and nothing happens.
        if(PlayerPrefs.GetInt("Objective" + MissionNumber) == 0) {
            setMission(MissionNumber);
        }
        else {
            // Reached on the frame after setMission stores 1, so the award text replaces "Mission
            // Done" almost at once. The coroutine started at completion still blanks it four
            // seconds later.
            MissionText.text = "Awarded 25 Switches";
            playerScript.switches += 25;
            Debug.Log(playerScript.switches);
            if(PlayerPrefs.GetInt("Sound") == 1) {
                MissionAudio.enabled = true;
            }
            // Disabling the component stops Update, so the 25 switches are added once; without
            // this they would be added every frame. Coroutines already started on a disabled
            // component keep running.
            this.enabled = false;
        }
    }

    /// <summary>
    /// Tests the goal of mission i against current state. When the goal is met, it stores Objective
    /// i as 1, sets the text and starts the clearing coroutine. Update calls it only while that key
    /// is 0, so each goal fires once. Tests written with == hold only on frames where the count
    /// sits exactly at that value; a count that passes it between two checks misses the goal.
    /// </summary>
    public void setMission(int i) {
        if(i == 1) {
            // UIScript.Score is compared as a float; this and the other score goals use >=, so the
            // first frame at or past the threshold completes them.
            if(UIScript.Score >= 10.0f) {
                PlayerPrefs.SetInt("Objective" + 1, 1);
                MissionText.text = " Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 2) {
            // Exact count: passes only while the run's switches equal 25.
            if(playerScript.switches == 25) {
                PlayerPrefs.SetInt("Objective" + 2, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 3) {
            // Passes only while the boost count is exactly 1.
            if(StaticClass.BoostCount == 1) {
                PlayerPrefs.SetInt("Objective" + 3, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 4) {
            if(UIScript.Score >= 50.0f) {
                PlayerPrefs.SetInt("Objective" + 4, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 5) {
            // The ball must be dead and the score at most 15 in the same frame; dying at 15.0
            // passes, dying at 15.5 fails.
            if(!StaticClass.isBallAlive && UIScript.Score <= 15.0f) {
                PlayerPrefs.SetInt("Objective" + 5, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 6) {
            if(UIScript.Score >= 100.0f) {
                PlayerPrefs.SetInt("Objective" + 6, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 7) {
            if(playerScript.switches == 50) {
                PlayerPrefs.SetInt("Objective" + 7, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 8) {
            // No-boost goal: 160 points with BoostCount 0 passes, while 160 points after one boost
            // fails.
            if(UIScript.Score >= 150.0f && StaticClass.BoostCount == 0) {
                PlayerPrefs.SetInt("Objective" + 8, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 9) {
            // Completed by a stored purchase flag, so it passes on the first frame if that ball
            // was bought earlier.
            if(PlayerPrefs.GetInt("isRainbowBallBuyed") == 1) {
                PlayerPrefs.SetInt("Objective" + 9, 1);
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 10) {
            // 10 switches at score 4 passes; 10 switches at score 6 fails.
            if(playerScript.switches == 10 && UIScript.Score <= 5.0f) {
                PlayerPrefs.SetInt("Objective" + 10, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 11) {
            // GetOutCount is a stored value and must equal 5 exactly.
            if(PlayerPrefs.GetInt("GetOutCount") == 5) {
                PlayerPrefs.SetInt("Objective" + 11, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 12) {
            if(playerScript.switches == 100) {
                PlayerPrefs.SetInt("Objective" + 12, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 13) {
            if(playerScript.switches == 20 && UIScript.Score <= 10.0f) {
                PlayerPrefs.SetInt("Objective" + 13, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 14) {
            // Lifetime goal: 980 stored in TotalSwitches plus 20 this run gives 1000 and completes
            // it.
            if(playerScript.switches + TotalSwitches >= 1000) {
                PlayerPrefs.SetInt("Objective" + 14, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 15) {
            if(UIScript.Score >= 500.0f) {
                PlayerPrefs.SetInt("Objective" + 15, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 16) {
            // Mission 16 keeps its own last-seen count in switches. Each new switch records the
            // count and resets the shared UIScript.Timer to 0. The goal passes once the count is
            // unchanged and the timer has reached 9. Because switches starts at 0, the first
            // switch of the run also resets the timer.
            if(switches < playerScript.switches) {
                switches = playerScript.switches;
                UIScript.Timer = 0;
                Debug.Log("Timer:::" + 0);
            }
            else if(switches == playerScript.switches && UIScript.Timer >= 9.0f) {
                PlayerPrefs.SetInt("Objective" + 16, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 17) {
            // Uses >=, so any count of 250 or more passes, unlike the exact 25, 50 and 100 goals.
            if(playerScript.switches >= 250) {
                PlayerPrefs.SetInt("Objective" + 17, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 18) {
            if(PlayerPrefs.GetInt("isRedBallBuyed") == 1) {
                PlayerPrefs.SetInt("Objective" + 18, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 19) {
            if(UIScript.Score >= 250.0f && StaticClass.BoostCount == 0) {
                PlayerPrefs.SetInt("Objective" + 19, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 20) {
            // Compares the float score with the stored integer Best. If Best was never stored,
            // GetInt gives 0 and any score of 0 or more passes.
            if(UIScript.Score >= PlayerPrefs.GetInt("Best")) {
                PlayerPrefs.SetInt("Objective" + 20, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 21) {
            if(playerScript.switches + TotalSwitches >= 5000) {
                PlayerPrefs.SetInt("Objective" + 21, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 22) {
            // Needs exactly 70 switches while the score is still at most 100.
            if(playerScript.switches == 70 && UIScript.Score <= 100.0f) {
                PlayerPrefs.SetInt("Objective" + 22, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 23) {
            if(UIScript.Score >= 750.0f) {
                PlayerPrefs.SetInt("Objective" + 23, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 24) {
            // Exact count at death: the ball must not be alive and switches must be exactly 175;
            // dying at 176 fails.
            if(!StaticClass.isBallAlive && playerScript.switches == 175) {
                PlayerPrefs.SetInt("Objective" + 24, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 25) {
            if(UIScript.Score >= 400.0f && StaticClass.BoostCount == 0) {
                PlayerPrefs.SetInt("Objective" + 25, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 26) {
            if(PlayerPrefs.GetInt("isYellowBallBuyed") == 1) {
                PlayerPrefs.SetInt("Objective" + 26, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 27) {
            if(playerScript.switches >= 500) {
                PlayerPrefs.SetInt("Objective" + 27, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 28) {
            // Same idle test as mission 16, with an 11 second threshold.
            if(switches < playerScript.switches) {
                switches = playerScript.switches;
                UIScript.Timer = 0;
                Debug.Log("Timer:::" + 0);
            }
            else if(switches == playerScript.switches && UIScript.Timer >= 11.0f) {
                PlayerPrefs.SetInt("Objective" + 28, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 29) {
            if(UIScript.Score >= 1000.0f) {
                PlayerPrefs.SetInt("Objective" + 29, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 30) {
            if(!StaticClass.isBallAlive && playerScript.switches == 320) {
                PlayerPrefs.SetInt("Objective" + 30, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 31) {
            if(UIScript.Score >= 600.0f && StaticClass.BoostCount == 0) {
                PlayerPrefs.SetInt("Objective" + 31, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 32) {
            if(PlayerPrefs.GetInt("isGreyBallBuyed") == 1) {
                PlayerPrefs.SetInt("Objective" + 32, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 33) {
            if(UIScript.Score >= 1250.0f) {
                PlayerPrefs.SetInt("Objective" + 33, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 34) {
            if(playerScript.switches >= 750) {
                PlayerPrefs.SetInt("Objective" + 34, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 35) {
            if(playerScript.switches + TotalSwitches >= 10000) {
                PlayerPrefs.SetInt("Objective" + 35, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 36) {
            if(playerScript.switches == 125 && UIScript.Score <= 250.0f) {
                PlayerPrefs.SetInt("Objective" + 36, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 37) {
            if(playerScript.switches == 250 && UIScript.Score <= 400.0f) {
                PlayerPrefs.SetInt("Objective" + 37, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 38) {
            // Uses >=, so ten or more boosts pass, where mission 3 needs exactly one.
            if(StaticClass.BoostCount >= 10) {
                PlayerPrefs.SetInt("Objective" + 38, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 39) {
            if(UIScript.Score >= 1500.0f) {
                PlayerPrefs.SetInt("Objective" + 39, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 40) {
            if(playerScript.switches >= 1000) {
                PlayerPrefs.SetInt("Objective" + 40, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 41) {
            if(playerScript.switches == 500 && UIScript.Score <= 600.0f) {
                PlayerPrefs.SetInt("Objective" + 41, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 42) {
            if(playerScript.switches + TotalSwitches >= 15000) {
                PlayerPrefs.SetInt("Objective" + 42, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 43) {
            if(UIScript.Score >= 2000.0f) {
                PlayerPrefs.SetInt("Objective" + 43, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 44) {
            if(playerScript.switches >= 1250) {
                PlayerPrefs.SetInt("Objective" + 44, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 45) {
            // Same test as mission 20, against the Best stored at that moment.
            if(UIScript.Score >= PlayerPrefs.GetInt("Best")) {
                PlayerPrefs.SetInt("Objective" + 45, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 46) {
            if(UIScript.Score >= 3500.0f) {
                PlayerPrefs.SetInt("Objective" + 46, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 47) {
            if(playerScript.switches == 350 && UIScript.Score <= 750.0f) {
                PlayerPrefs.SetInt("Objective" + 47, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 48) {
            // Largest lifetime goal: stored total plus this run's count must reach 25000.
            if(playerScript.switches + TotalSwitches >= 25000) {
                PlayerPrefs.SetInt("Objective" + 48, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 49) {
            if(UIScript.Score >= 5000.0f) {
                PlayerPrefs.SetInt("Objective" + 49, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }
        else if(i == 50) {
            // Last branch; any other i, including 51, falls through with no effect.
            if(playerScript.switches >= 1500) {
                PlayerPrefs.SetInt("Objective" + 50, 1);
                MissionText.text = "Mission Done";
                StartCoroutine(WaitForEndOfMissionText());
            }
        }

    }
    /// <summary>
    /// Triggers the effect on every object tagged VictoryParticleSystem, passing this object as
    /// caller. It then waits four seconds and blanks MissionText with a single space, the same
    /// blank the table uses.
    /// </summary>
    IEnumerator WaitForEndOfMissionText() {
        GameObject[] go = GameObject.FindGameObjectsWithTag("VictoryParticleSystem");
        foreach(GameObject game in go) {
            game.GetComponent<ParticleSystemScript>().ProduceParticleSystem(this.gameObject);
        }
        yield return new WaitForSeconds(4.0f);
        MissionText.text = " ";
        StopCoroutine(WaitForEndOfMissionText());
    }

    /// <summary>
    /// Same delay and blanking as WaitForEndOfMissionText, without the particle effect.
    /// </summary>
    IEnumerator WaitForEndOfMissionText1() {
        yield return new WaitForSeconds(4.0f);
        MissionText.text = " ";
        StopCoroutine(WaitForEndOfMissionText1());
    }
}
