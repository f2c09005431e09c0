/*
 * Holds static game-state flags and counters that other scripts read and write, and resets them
 * when its Start runs. It also drives a short shake. ShakeCamera arms a timer, and Update jolts
 * the four bars and the Transparent object until the timer runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class StaticClass : MonoBehaviour {

    public static bool isBallAlive ;
    public static bool inBoost;
    public static bool inactiveWeapon;
    public static bool isFirst;
    public static bool isSecond;
    public static bool isThird;
    public static bool isGameOverPanelOn;
    public static bool isAdPanelOn;
    public static bool isFirstTimeDeath;
    public static bool isGamePaused;
    private static float shake = 0f;
    private static float shakeAmount = 0.3f;
    private static float decreaseFactor = 0.1f;
    public GameObject[] bars;
    public GameObject Transparent;
    public static int CollectableCount;
    public static int PreviousScore;
    public static int BoostCount;
    public Camera myCamera;
    
    // Use this for initialization
    void Start () {
        BoostCount=0;
        isBallAlive = true;
        isFirst = true;
        isSecond = false;
        isThird = false;
        inBoost = false;
        isGamePaused = false;
        isFirstTimeDeath = true;
        isGameOverPanelOn=false;
        CollectableCount = 0;
        inactiveWeapon = true;
        isAdPanelOn = false;  
    }

    void Update() {
			if (shake > 0) {
						Vector3 temp;
						// Each frame picks a random offset within radius 0.3, adds it to the
						// current positions and flattens z to 0. bars needs at least four entries.
						temp = Random.insideUnitCircle*shakeAmount;
						temp.z = 0;
					for(int i=0;i<4;i++){
						bars[i].transform.position = new Vector3(temp.x+bars[i].transform.position.x, temp.y+bars[i].transform.position.y , 0f);
					}
						Transparent.transform.position= new Vector3(temp.x+Transparent.transform.position.x, temp.y+Transparent.transform.position.y , 0f);
						// The timer drops by 0.1 per second, so the 0.1 set by ShakeCamera lasts
						// about one second of scaled time. It does not drop while timeScale is 0.
						shake -= Time.deltaTime * decreaseFactor;
				} else {
						shake = 0f; 
				} 		
    }

	public static void ShakeCamera(){
		shake = 0.1f;
	}

}
