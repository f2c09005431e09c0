using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video button. A finished view revives the balls; a skip or failure opens the game-over
/// panel.
/// </summary>
public class UnityAdsButton : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last instance woken is the one kept.
    /// </summary>
    public static UnityAdsButton instance;
    [SerializeField] GameObject AdPanel;
    public GameObject FirstBall;
    public GameObject SecondBall;
    public GameObject ThirdBall;

    //UI Button reference
    Button m_Button;
    //Game ID for iOS App Store
    string gameId = "YOUR_GAME_ID";

    //Placement ID on Unity Dashboard
    public string placementId = "rewardedVideo";

    void Awake()
    {
        instance = this;   
    }

    void Start()
    {
        // Get the UI button component
        m_Button = GetComponent<Button>();

        //Add function to on click listener event for UI button
        if (m_Button) m_Button.onClick.AddListener(ShowAd);

        //Initialize Ads API with game ID for iOS App Store
        if (Advertisement.isSupported)
        {
            // The second argument turns on Unity Ads test mode.
            Advertisement.Initialize(gameId, true);
        }     
    }

    /// <summary>
    /// Re-checked every frame, so the button is clickable only while the placement has an ad ready.
    /// </summary>
    void Update()
    {
        //Enable / disable the UI button based on whether Unity Ads says the ad is ready to display or not.
        if (m_Button) m_Button.interactable = Advertisement.IsReady(placementId);
    }

    //Show the rewarded ad
    public void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        // When AdFrequency is a multiple of 5, including 0 for a missing key, no callback is
        // attached. HandleShowResult then does not run for that view.
        if (PlayerPrefs.GetInt("AdFrequency") % 5 != 0)
        {
            //give reference to the handle result function in the options
            options.resultCallback = HandleShowResult;
        }       

        //Show the ad and give reference of the options we specified
        Advertisement.Show(placementId, options);
    }

    //Handle the events and the upcoming player rewards
    void HandleShowResult(ShowResult result)
    {
        // Hides the ad panel and sets timeScale back to 1 so play resumes with all three balls
        // active.
        if (result == ShowResult.Finished)
        {
            FirstBall.SetActive(true);
            SecondBall.SetActive(true);
            ThirdBall.SetActive(true);
            StaticClass.isAdPanelOn = false;
            AdPanel.gameObject.SetActive(false);
            Time.timeScale = 1;
            //Reward the player in this section
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            // Neither a skip nor a failure revives the player; both go straight to game over.
            StaticClass.isGameOverPanelOn = true;
            Debug.LogError("Video was skipped - Do NOT reward the player");
            
        }
        else if (result == ShowResult.Failed)
        {
            StaticClass.isGameOverPanelOn = true;
            Debug.LogError("Video failed to show");
        }
    }
}
