/*
 * Holds the fixed table of 50 mission descriptions in a static list that other scripts read by
 * zero-based index through getMissions. Start builds a new list and then fills it, so each Start
 * yields exactly 50 entries. Because the list is static, every instance and caller shares the same
 * table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuMissionsScript : MonoBehaviour
{

    public GameObject MissionTextPanel;
    public Text MissionText;

    /// <summary>
    /// Null until some instance's Start runs, so getMissions called before that throws.
    /// </summary>
    static List<string> MissionTable;
    // Use this for initialization
    void Start()
    {

        // A new list is created before filling; calling setMissions a second time without this
        // appends another 50 entries after the first set.
        MissionTable = new List<string>();
        setMissions();
    }

    /// <summary>
    /// Order matters: index 0 holds Mission1 and index 49 holds Mission50, so callers must use the
    /// mission number minus one.
    /// </summary>
    public static void setMissions()
    {
        MissionTable.Add("Mission1:   Score 10");
        MissionTable.Add("Mission2:   25 Switches");
        MissionTable.Add("Mission3:   Use boost");
        MissionTable.Add("Mission4:   Score 50");
        MissionTable.Add("Mission5:   Get out under 15");
        MissionTable.Add("Mission6:   Score 100");
        MissionTable.Add("Mission7:   50 Switches");
        MissionTable.Add("Mission8:   Score 150 No Boost");
        MissionTable.Add("Mission9:   Unlock Ball 1");
        MissionTable.Add("Mission10: 10 Switches Under 5");
        MissionTable.Add("Mission11: Get Out 5 Times");
        MissionTable.Add("Mission12: 100 Switches");
        MissionTable.Add("Mission13: 20 Switches Under 10");
        MissionTable.Add("Mission14: Total Switches 1000");
        MissionTable.Add("Mission15: Score 500");
        MissionTable.Add("Mission16: Don't Switches for 9 seconds ");
        MissionTable.Add("Mission17: 250 Switches");
        MissionTable.Add("Mission18: Unlock Ball 2");
        MissionTable.Add("Mission19: 250 Score No Boost");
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
        MissionTable.Add("Mission30: Perform Exact 320 Switches");
        MissionTable.Add("Mission31: 600 Score No Boost");
        MissionTable.Add("Mission32: Unlock Ball 4");
        MissionTable.Add("Mission33: Score 1250");
        MissionTable.Add("Mission34: Switches 750");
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
    }

    /// <summary>
    /// Example: getMissions(10) returns the Mission11 text; a negative index or one of 50 or more
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static string getMissions(int i)
    {
        return MissionTable[i];
    }
   

}
