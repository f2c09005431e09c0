/*
 * Runs the main menu. On start it seeds default PlayerPrefs on a first launch, restores the best
 * score, sound icon and ad button from saved values, and signs in to Google Play Games. Buttons
 * open and close the settings, credits, shop and mission panels, and a bool per panel lets Update
 * send the Escape key to the matching close handler. The shop methods spend the saved
 * TotalSwitches count to unlock ball skins and add lives, and they save the chosen skin index
 * under BallSprite. Status messages go through isSoundText and WarningText, and the waitforSeconds
 * coroutine blanks them three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class MainMenuScript : MonoBehaviour {

    public GameObject SettingPanel;
    public GameObject CreditsPanel;
    public GameObject ShopPanel;
    public GameObject ShopDisplayBallSprite;
    public GameObject DefaultBall;
    public GameObject BlueBall;
    public GameObject RainbowBall;
    public GameObject RedBall;
    public GameObject YellowBall;
    public GameObject GreyBall;
    public GameObject SoundButtonGameObject;
    public GameObject MissionView;
    public GameObject MissionTextPanel;
    public GameObject AdButton;
    public GameObject ContentInMissionText;
    /// <summary>
    /// Indexed by the BallSprite preference, as the shop buttons set it: 0 default, 1 blue, 2
    /// rainbow, 3 red, 4 yellow, 5 grey. It needs at least six entries.
    /// </summary>
    public Sprite[] BallSprites;
    /// <summary>
    /// Index 1 is shown while Sound is 1, and index 0 while it is 0.
    /// </summary>
    public Sprite[] SoundButtonImages;
    public Sprite MissionDoneSprite;
    /// <summary>
    /// Shown by DisplayAlertImage when the player can afford the next ball not yet bought.
    /// </summary>
    public Image ShopAlertImage;
    public Text SwitchesText;
    public Text BestScore;
    /// <summary>
    /// Status line shared by the sign-in, sound toggle and authentication messages. waitforSeconds
    /// blanks it.
    /// </summary>
    public Text isSoundText;
    /// <summary>
    /// Shop message line for shortfalls and selections. waitforSeconds also blanks it.
    /// </summary>
    public Text WarningText;
    public Text MissionText;
    public Text NoOfLivesText;

    private AsyncOperation Async;
    /// <summary>
    /// These flags record which panels are open so Update can close the right one on Escape. Each
    /// open or close handler must keep its flag in step with its SetActive call.
    /// </summary>
    private bool isSettingPanelOn;
    private bool isCreditsPanelOn;
    private bool isMissionPanelOn;
    private bool isShopPanelOn;

    void Start () {
        isSettingPanelOn = false;
        isCreditsPanelOn = false;
        isMissionPanelOn = false;
        isShopPanelOn = false;

        // On a first run the purchase keys are still missing here. PlayerPrefs.GetInt returns 0
        // for them, which matches the values seeded later.
        DisplayAlertImage();
        SettingPanel.SetActive(false);
        CreditsPanel.SetActive(false);
        ShopPanel.SetActive(false);
        CheckBuyedButtonText();

        isSoundText.text = " ";
        // On a first run the Best key does not exist yet, so this shows 0.
        BestScore.text = "Best Score: " + PlayerPrefs.GetInt("Best").ToString();

       // A bought no-ads purchase hides the ad button.
       if(PlayerPrefs.GetInt("NoAds") == 1)
        {
            AdButton.SetActive(false);
        }

        // Runs before the sound check below, so a first launch sees Sound = 1 and shows the on
        // icon.
        isGameRunningForTheFirstTime();

        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            SoundButtonGameObject.GetComponent<Image>().sprite = SoundButtonImages[1];
        }
        else
        {
            SoundButtonGameObject.GetComponent<Image>().sprite = SoundButtonImages[0];
        }
      
        // Builds a default Play Games configuration, makes it the active Social platform, then
        // authenticates. The result goes to SignInCallback.
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Authentication successful");
            }
            else
            {
            }
            SignInCallback(success);
        });
    }

    private void Update()
    {
        // Escape, which is also the Android back button, closes one panel per press. Panels are
        // checked in this order: settings, credits, missions, shop. Closing credits reopens
        // settings, so a second press closes that too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("isSettingPanel :::: "+isSettingPanelOn+" isCreditsPanel :::::"+isCreditsPanelOn+" isMissionPanelOn ::::::"+isMissionPanelOn);
            if (isSettingPanelOn == true)
            {
                onClickSettingCancelButton();
            }
            else if (isCreditsPanelOn == true)
            {
                onClickCreditsCancelButton();
            }
            else if (isMissionPanelOn == true)
            {
                onClickBackButtonOfMissions();
            }
            else if (isShopPanelOn == true)
            {
                onClickShopCancelButton();
            }
            
        }

    }

    /// <summary>
    /// Shows Logged In or Logged Out in the status line and starts the three-second timer that
    /// clears it.
    /// </summary>
    public void SignInCallback(bool success)
    {
        if (success)
        {
            isSoundText.text = "Logged In";

            StartCoroutine(waitforSeconds());
        }
        else
        {
            Debug.Log("(Lollygagger) Sign-in failed...");
            isSoundText.text = "Logged Out";
            StartCoroutine(waitforSeconds());
        }
    }
    /// <summary>
    /// Seeds every saved key, but only on the first launch. Once the marker key exists, later runs
    /// skip this block.
    /// </summary>
    private void isGameRunningForTheFirstTime()
    {
        
        if (!PlayerPrefs.HasKey("isGameRunningForTheFirstTime"))
        {
            PlayerPrefs.SetInt("Best", 0);
            PlayerPrefs.SetInt("TotalSwitches", 0);
            PlayerPrefs.SetInt("isGameRunningForTheFirstTime", 1);
            PlayerPrefs.SetInt("BallSprite", 0);
            PlayerPrefs.SetInt("isRainbowBallBuyed", 0);
            PlayerPrefs.SetInt("isRedBallBuyed", 0);
            PlayerPrefs.SetInt("isYellowBallBuyed", 0);
            PlayerPrefs.SetInt("isGreyBallBuyed", 0);
            PlayerPrefs.SetInt("GetOutCount", 0);
            // Sound starts on, and the player starts with 0 lives.
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("NoAds", 0);
            PlayerPrefs.SetInt("NoOfPlaysFromStarting", 0);
            PlayerPrefs.SetInt("NoOfLives", 0);
        }
    }

    private void DisplayAlertImage()
    {
        if (PlayerPrefs.GetInt("isRainbowBallBuyed") == 0 && PlayerPrefs.GetInt("isRedBallBuyed") == 0 && PlayerPrefs.GetInt("isYellowBallBuyed") == 0 && PlayerPrefs.GetInt("isGreyBallBuyed") == 0)
        {
            if (PlayerPrefs.GetInt("TotalSwitches") >= 500)
            {
                    ShopAlertImage.gameObject.SetActive(true);

            }
            else
            {
                ShopAlertImage.gameObject.SetActive(false);
            }
        }

       // The alert tracks the cheapest ball not yet bought, checked in price order: rainbow 500,
       // red 1500, yellow 5000, grey 7500. Example: rainbow is bought, red is not, and the player
       // has 1200 switches. The red branch compares 1200 with 1500 and hides the alert.
       if (PlayerPrefs.GetInt("isRainbowBallBuyed") == 0)
        {
           
            if (PlayerPrefs.GetInt("TotalSwitches") >= 500)
            {
              ShopAlertImage.gameObject.SetActive(true);
                
            }
            else
                ShopAlertImage.gameObject.SetActive(false);

        }
        else if (PlayerPrefs.GetInt("isRedBallBuyed") == 0)
        {
            
           
            if (PlayerPrefs.GetInt("TotalSwitches") >= 1500)
            {
                ShopAlertImage.gameObject.SetActive(true);
                
            }
            else
                ShopAlertImage.gameObject.SetActive(false);
        }
         else if (PlayerPrefs.GetInt("isYellowBallBuyed") == 0)
        {
            
           
            if (PlayerPrefs.GetInt("TotalSwitches") >= 5000)
            {
                ShopAlertImage.gameObject.SetActive(true);
                
            }
            else
                ShopAlertImage.gameObject.SetActive(false);

        }
       else if (PlayerPrefs.GetInt("isGreyBallBuyed") == 0)
        {
          
            if (PlayerPrefs.GetInt("TotalSwitches") >= 7500)
            {
                ShopAlertImage.gameObject.SetActive(true);
                
            }
                
           
            else
                ShopAlertImage.gameObject.SetActive(false);

        }
       else
        {
            ShopAlertImage.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Blanks the label on each bought ball's button. Buttons for unbought balls keep their label.
    /// </summary>
    private void CheckBuyedButtonText()
    {
        if (PlayerPrefs.GetInt("isRainbowBallBuyed") == 1)
        {
            RainbowBall.GetComponentInChildren<Text>().text = " ";
        }
        if (PlayerPrefs.GetInt("isRedBallBuyed") == 1)
        {
            RedBall.GetComponentInChildren<Text>().text = " ";
        }
        if (PlayerPrefs.GetInt("isYellowBallBuyed") == 1)
        {
            YellowBall.GetComponentInChildren<Text>().text = " ";
        }
        if (PlayerPrefs.GetInt("isGreyBallBuyed") == 1)
        {
            GreyBall.GetComponentInChildren<Text>().text = " ";
        }
    }
    /// <summary>
    /// The default and blue balls are free. Choosing one only saves its index and updates the
    /// preview.
    /// </summary>
    public void onClickDefaultBall()
    {
        PlayerPrefs.SetInt("BallSprite", 0);
        ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[0];
    }
    public void onClickBlueBallButton()
    {
        PlayerPrefs.SetInt("BallSprite", 1);
        ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[1];
    }

    /// <summary>
    /// With at least 500 switches, an unbought rainbow ball is bought: 500 switches are charged,
    /// one life is added, sprite 2 is selected, and the ball is marked bought. Example: 620
    /// switches leave 120. Below 500 the warning shows the shortfall, so 320 switches gives "Needed
    /// more 180". Once the ball is bought, a click only reselects it.
    /// </summary>
    public void onClickRainbowBallButton()
    {
        if (PlayerPrefs.GetInt("isRainbowBallBuyed") == 0)
        {
            if (PlayerPrefs.GetInt("TotalSwitches") >= 500)
            {

                PlayerPrefs.SetInt("BallSprite", 2);
                PlayerPrefs.SetInt("NoOfLives", PlayerPrefs.GetInt("NoOfLives") +1);
                
                ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[2];
                PlayerPrefs.SetInt("TotalSwitches", PlayerPrefs.GetInt("TotalSwitches") - 500);
                SwitchesText.text = "Total Switches: " + PlayerPrefs.GetInt("TotalSwitches").ToString();
                NoOfLivesText.text = "Total lives: " + PlayerPrefs.GetInt("NoOfLives").ToString();
                PlayerPrefs.SetInt("isRainbowBallBuyed", 1);
            // Runs after the bought flag is set, so the alert moves on to the red ball's 1500
            // price.
            DisplayAlertImage();
            }

            else
            {
                WarningText.text = "Needed more " + (500 - PlayerPrefs.GetInt("TotalSwitches")) + " to buy this!";

                StartCoroutine("waitforSeconds");
            }
        }
        else
        {
            
            PlayerPrefs.SetInt("BallSprite", 2);

            ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[2];
            WarningText.text = "Item Selected";
            StartCoroutine("waitforSeconds");
        }
    }
    /// <summary>
    /// Same flow as the rainbow ball, using sprite 3, a price of 1500 switches and two lives.
    /// </summary>
    public void onClickRedBallButton()
    {
        if (PlayerPrefs.GetInt("isRedBallBuyed") == 0)
        {
            if (PlayerPrefs.GetInt("TotalSwitches") >= 1500)
            {

                PlayerPrefs.SetInt("BallSprite", 3);
                PlayerPrefs.SetInt("NoOfLives", PlayerPrefs.GetInt("NoOfLives") + 2);
                ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[3];
                PlayerPrefs.SetInt("TotalSwitches", PlayerPrefs.GetInt("TotalSwitches") - 1500);
                SwitchesText.text = "Total Switches: " + PlayerPrefs.GetInt("TotalSwitches").ToString();
                NoOfLivesText.text = "Total lives: " + PlayerPrefs.GetInt("NoOfLives").ToString();
                PlayerPrefs.SetInt("isRedBallBuyed", 1);
                DisplayAlertImage();

            }

            else
            {
                WarningText.text = "Needed more " + (1500 - PlayerPrefs.GetInt("TotalSwitches")) + " to buy this!";
                StartCoroutine("waitforSeconds");
            }
        }
        else
        {
            PlayerPrefs.SetInt("BallSprite", 3);

            ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[3];

            WarningText.text = "Item Selected";
            StartCoroutine("waitforSeconds");
        }
    }
    /// <summary>
    /// Same flow, using sprite 4, a price of 5000 switches and three lives.
    /// </summary>
    public void onClickYellowBallButton()
    {
        if (PlayerPrefs.GetInt("isYellowBallBuyed") == 0)
        {
            if (PlayerPrefs.GetInt("TotalSwitches") >= 5000)
            {

                PlayerPrefs.SetInt("BallSprite", 4);
                PlayerPrefs.SetInt("NoOfLives", PlayerPrefs.GetInt("NoOfLives") + 3);
                ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[4];
                PlayerPrefs.SetInt("TotalSwitches", PlayerPrefs.GetInt("TotalSwitches") - 5000);
                SwitchesText.text = "Total Switches: " + PlayerPrefs.GetInt("TotalSwitches").ToString();
                NoOfLivesText.text = "Total lives: " + PlayerPrefs.GetInt("NoOfLives").ToString();
                PlayerPrefs.SetInt("isYellowBallBuyed", 1);
                DisplayAlertImage();

            }

            else
            {
                WarningText.text = "Needed more " + (5000 - PlayerPrefs.GetInt("TotalSwitches")) + " Switches to buy this!";
                StartCoroutine("waitforSeconds");
            }
        }
        else
        {
            PlayerPrefs.SetInt("BallSprite", 4);

            ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[4];

            WarningText.text = "Item Selected";
            StartCoroutine("waitforSeconds");
        }
    }

    /// <summary>
    /// The grey ball uses sprite 5, costs 7500 switches and grants four lives.
    /// </summary>
    public void onClickLastBallButton()
    {
        if (PlayerPrefs.GetInt("isGreyBallBuyed") == 0)
        {
            if (PlayerPrefs.GetInt("TotalSwitches") >= 7500)
            {

                PlayerPrefs.SetInt("BallSprite", 5);
                PlayerPrefs.SetInt("NoOfLives", PlayerPrefs.GetInt("NoOfLives") + 4);
                ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[5];
                PlayerPrefs.SetInt("TotalSwitches", PlayerPrefs.GetInt("TotalSwitches") - 7500);
                SwitchesText.text = "Total Switches: " + PlayerPrefs.GetInt("TotalSwitches").ToString();
                NoOfLivesText.text = "Total lives: " + PlayerPrefs.GetInt("NoOfLives").ToString();
                PlayerPrefs.SetInt("isGreyBallBuyed", 1);
                DisplayAlertImage();
            }

            else
            {
                WarningText.text = "Needed more " + (7500 - PlayerPrefs.GetInt("TotalSwitches")) + " to buy this!";
                StartCoroutine("waitforSeconds");
            }
        }
        else
        {
            PlayerPrefs.SetInt("BallSprite", 5);

            ShopDisplayBallSprite.GetComponent<Image>().sprite = BallSprites[5];

            WarningText.text = "Item Selected";
            StartCoroutine("waitforSeconds");
        }
    }

    /// <summary>
    /// Loads the Gameplay scene by name, so that scene must be in the build settings.
    /// </summary>
    public void onClickPlayButton()
    {
        SceneManager.LoadScene("Gameplay");
    }

    public void onClickSettingButton()
    {
        isSettingPanelOn = true;
        SettingPanel.SetActive(true);
    }

    /// <summary>
    /// Credits opens from inside settings. Settings and its flag are turned off so that Escape
    /// closes credits first.
    /// </summary>
    public void onClickCreditsButton()
    {
        isCreditsPanelOn = true;
        isSettingPanelOn = false;
        SettingPanel.SetActive(false);
        CreditsPanel.SetActive(true);
    }

    public void onClickSettingCancelButton()
    {
        isSettingPanelOn = false;
        SettingPanel.SetActive(false);
    }

    /// <summary>
    /// Returns to the settings panel rather than the menu, and restores its flag.
    /// </summary>
    public void onClickCreditsCancelButton()
    {
        CreditsPanel.SetActive(false);
        SettingPanel.SetActive(true);
        isCreditsPanelOn = false;
        isSettingPanelOn = true;
    }

    /// <summary>
    /// Reads both counters from PlayerPrefs each time the shop opens, so the labels match the saved
    /// values.
    /// </summary>
    public void onClickShopButton()
    {
       
        isShopPanelOn = true;
        ShopPanel.SetActive(true);
        SwitchesText.text = "Switches Avail: " + PlayerPrefs.GetInt("TotalSwitches").ToString();
        NoOfLivesText.text = "Total Lives: " + PlayerPrefs.GetInt("NoOfLives").ToString();

    }

    public void onClickShopCancelButton()
    {
        isShopPanelOn = false;
        ShopPanel.SetActive(false);
    }
    /// <summary>
    /// Flips the saved Sound flag between 0 and 1 and swaps the icon using the same mapping as
    /// Start. It then shows a message that clears after three seconds.
    /// </summary>
    public void onClickSoundButton()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            isSoundText.text = "Sound Turned ON";
            SoundButtonGameObject.GetComponent<Image>().sprite = SoundButtonImages[1];
            StartCoroutine("waitforSeconds");
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            isSoundText.text = "Sound Turned OFF";
            SoundButtonGameObject.GetComponent<Image>().sprite = SoundButtonImages[0];
            StartCoroutine("waitforSeconds");
        }


    }
    /// <summary>
    /// Hides the ad button while the mission view is open, then marks the finished objectives.
    /// </summary>
    public void onClickMissionButton()
    {
        isMissionPanelOn = true;
        AdButton.SetActive(false);
        MissionView.SetActive(true);
        setMissionIcons();
    }

    /// <summary>
    /// Plays this GameObject's AudioSource, but only when Sound is 1. An AudioSource must be
    /// attached to the same object.
    /// </summary>
    public void onClickButtonSound()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Each StartCoroutine call starts its own three-second timer. When a timer ends, it blanks
    /// both status texts, whichever method set them.
    /// </summary>
    IEnumerator waitforSeconds()
    {

        yield return new WaitForSeconds(3.0f);
        isSoundText.text = " ";
        WarningText.text = " ";
        StopCoroutine("waitforSeconds");
    }

    public void onClickBackButtonOfMissions()
    {
        isMissionPanelOn = false;
        MissionView.SetActive(false);
        MissionTextPanel.SetActive(false);
        // The ad button comes back only if no-ads has not been bought.
        AdButton.SetActive(PlayerPrefs.GetInt("NoAds") != 1);
    }
    public void onClickCancelButtonOfMissionPanel()
    {
        MissionTextPanel.SetActive(false);

    }
    /// <summary>
    /// For each objective from 1 to 50 saved as 1, child i-1 of the content gets the done sprite
    /// and its own first child is hidden. The content needs at least as many children as the
    /// highest finished objective number.
    /// </summary>
    private void setMissionIcons()
    {
        for (int i = 1; i <= 50; i++)
        {
            if (PlayerPrefs.GetInt("Objective" + i) == 1)
            {
                Debug.Log("Objective"+i+" is Done");
                ContentInMissionText.transform.GetChild(i - 1).GetComponent<Image>().sprite = MissionDoneSprite;
                ContentInMissionText.transform.GetChild(i - 1).transform.GetChild(0).gameObject.SetActive(false);
                
            }
        }
    }

    /// <summary>
    /// Opens an external social page using the platform's URL handler.
    /// </summary>
    public void onClickFacebook()
    {
        Application.OpenURL("https://www.facebook.com/solrivio/");
    }

    public void onClickGoogle()
    {
       Application.OpenURL("https://plus.google.com/100000000000000000000");
    }

    public void onClickTwitter()
    {
        Application.OpenURL("https://twitter.com/fensalix");
    }


    /// <summary>
    /// Handles a successful purchase. Product noads_25 sets NoAds to 1, and any other id is only
    /// logged. The ad button hides on the next Start or when the mission view is closed.
    /// </summary>
    public void Fulfill(Product product)
    {
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "noads_25":
                    PlayerPrefs.SetInt("NoAds", 1);
                    Debug.Log("You Got Money!");
                    break;
                default:

                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }

    }

    /// <summary>
    /// Only logs the reason; no saved state changes.
    /// </summary>
    public void onPurchaseFailed(Product product, PurchaseFailureReason pfr)
    {
        Debug.Log("Purchase failed because : " + pfr);
    }

    /// <summary>
    /// Uses the Play Games platform that Start activated.
    /// </summary>
    public void onClickLeaderboard()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    /// <summary>
    /// Runs authentication again and reports the result in the status line. No clearing timer is
    /// started here.
    /// </summary>
    public void onClickAchivements()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                isSoundText.text = "Authenticated";
            }
            else
            {
                isSoundText.text = "Not Authenticated";
            }
        });
    }


        
}
