/*
 * Picks a random background sprite for each scene and swaps in BoostSprite while
 * StaticClass.inBoost is set. It also spawns short-lived popup text under a canvas. Instance
 * lazily finds this component on the object named "Quads".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class TextPopper : MonoBehaviour {
	
	public GameObject PopupText;
	public GameObject BackgroundObject;
	public Sprite[] BackgroundSprite;
	public Sprite BoostSprite;
	public Image splashImage;
	public RectTransform Canvas;
	SpriteRenderer backgroundspriterenderer;
	int RandomNumber;
	private static TextPopper instance;	
	public static TextPopper Instance {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Quads").GetComponent<TextPopper>();
            }
            return instance;
        }
	}
	void Start(){
		backgroundspriterenderer = BackgroundObject.GetComponent<SpriteRenderer>();
		// Random.Range with ints excludes the upper bound, so this gives a valid index whenever
		// BackgroundSprite has at least one entry. The index is kept so Update can restore the
		// same sprite after a boost.
		RandomNumber = Random.Range(0,BackgroundSprite.Length);
		backgroundspriterenderer.sprite = BackgroundSprite[RandomNumber];
	}
	void Update(){
		if(StaticClass.inBoost){
			backgroundspriterenderer.sprite = BoostSprite;
		}
		else{
			backgroundspriterenderer.sprite = BackgroundSprite[RandomNumber];
		}
	}
	public void CreatePopupText(Vector3 position){
		var popup = Instantiate(PopupText);
		popup.GetComponent<RectTransform>().localPosition = position;
		popup.transform.SetParent(Canvas);
		// SetParent keeps the world transform by default, so the scale is reset to 1 after
		// parenting. The popup is destroyed 3 seconds later.
		popup.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
		Destroy(popup,3f);
	}

	void FadeIn() {
        splashImage.CrossFadeAlpha(1.0f, 1.5f, false);
       
    }

    //Fade out function
    void FadeOut() {
        splashImage.CrossFadeAlpha(0.0f, 2.5f, false);
    }
	
}
