/*
 * Opens the mission text panel and fills it with the description for the objective this button
 * represents, found by matching the GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionButtonsScript : MonoBehaviour
{
    public Text MissionsText;
    public Sprite MissionSprite;
    public GameObject MissiontextPanel;
    void Start()
    {

    }

    public void onClickMissionButton()
    {
        for(int i = 1; i <= 50; i++)
        {
            // The match ignores case. A button named Objective7 passes index 6 to getMissions. A
            // name that matches none of Objective1 to Objective50 does nothing.
            if(string.Compare(this.gameObject.name,"Objective"+i,true) == 0)
            {
                MissiontextPanel.SetActive(true);
                MissionsText.text = MainMenuMissionsScript.getMissions(i - 1);
                break;
            }
        }
    }
}
