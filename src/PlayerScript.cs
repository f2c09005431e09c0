/*
 * Lets the player move one ball between three lane objects by swiping vertically, and freezes the
 * game with a swipe hint during early plays. Only one of FirstBall, SecondBall and ThirdBall has
 * the ball sprite and an enabled collider at a time, and the isFirst/isSecond/isThird flags record
 * which one it is. Update reads touches and turns each quick, long-enough vertical swipe into one
 * step around the three-ball cycle. Each step is counted in switches and plays a sound. Other
 * scripts call getSyncedBall to find the current ball.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PlayerScript : MonoBehaviour {
			public Sprite BallSprite;
			public GameObject FirstBall, SecondBall, ThirdBall, TutorialHand;
			public Text SwitchesText, TutorialText;
			public int switches;
			/// <summary>
			/// Static so other scripts can read it. Start resets it to false for each scene, and
			/// the first accepted vertical swipe sets it true. That ends the tutorial pause in
			/// Update.
			/// </summary>
			public static bool isPlayerTouched;
			public AudioClip SwitchBall;
			private TrailRenderer FirstBallTrailRenderer, SecondBallTrailRenderer, ThirdBallTrailRenderer;
			private SpriteRenderer FirstBallSpriteRender, SecondBallSpriteRenderer, ThirdBallSpriteRenderer;
			private CircleCollider2D FirstBallCollider, SecondBallCollider, ThirdBallCollider;
			private float fingerStartTime = 0.0f;
			private Vector2 fingerStartPos = Vector2.zero;

			private bool isFirst, isSecond, isThird,isSwipe, isScoreSet;
			/// <summary>
			/// A swipe counts only if it travels more than 50 screen pixels and ends within 0.8
			/// seconds of its Began phase.
			/// </summary>
			private float minSwipeDist = 50.0f;
			private float maxSwipeTime = 0.8f;
			private BallScript bs;
			private AudioSource AudioSource;
			private Animator SwitchesAnimation;
			void Start () {
				isFirst = true;
				isSecond = false;
				isThird = false;
				isSwipe = false;
				isPlayerTouched = false;
				isScoreSet = false;
				SwitchesText.text = " 0 ";
				AudioSource = GetComponent<AudioSource>();
				AudioSource.clip = SwitchBall;
				// The sprite comes from the object tagged "Ball", so that object must exist with a
				// BallScript when this runs. Each swap assigns this sprite to the newly active
				// ball.
				bs =  GameObject.FindGameObjectWithTag("Ball").GetComponent<BallScript>();
				BallSprite = bs.getBallSprite();
				FirstBallTrailRenderer = FirstBall.GetComponent<TrailRenderer>();
				SecondBallTrailRenderer = SecondBall.GetComponent<TrailRenderer>();
				ThirdBallTrailRenderer = ThirdBall.GetComponent<TrailRenderer>();
				FirstBallSpriteRender = FirstBall.GetComponent<SpriteRenderer>();
				SecondBallSpriteRenderer = SecondBall.GetComponent<SpriteRenderer>();
				ThirdBallSpriteRenderer = ThirdBall.GetComponent<SpriteRenderer>();
				FirstBallCollider = FirstBall.GetComponent<CircleCollider2D>();
				SecondBallCollider = SecondBall.GetComponent<CircleCollider2D>();
				ThirdBallCollider = ThirdBall.GetComponent<CircleCollider2D>();
				// Only the first ball starts visible and collidable, which matches isFirst being
				// true. The other two lose their sprite and collider.
				SecondBallCollider.enabled = false;
				ThirdBallCollider.enabled = false;
				SecondBall.GetComponent<SpriteRenderer>().sprite = null;
				ThirdBall.GetComponent<SpriteRenderer>().sprite = null;
			}
        void Update() {
			// Tutorial pause: time freezes and the hint shows when no swipe has been made, the UI
			// timer is past 5, no game-over panel is up and the stored play count is at most 10.
			// Touch input still runs while timeScale is 0, so the swipe that sets isPlayerTouched
			// is what lifts the pause. In every other frame the hint is hidden and timeScale is
			// set back to 1.
			if (!isPlayerTouched && UIScript.Timer>5 && !StaticClass.isGameOverPanelOn && PlayerPrefs.GetInt("NoOfPlaysFromStarting")<=10)
			{
				StaticClass.isGamePaused = true;
				TutorialText.text = "Swipe Up or Down to Switch the ball";
				TutorialText.gameObject.SetActive(true);
				Time.timeScale = 0f;
				TutorialHand.SetActive(true);
			}
			else
			{
				Debug.Log("IsPlayertouched "+ isPlayerTouched + ":::::: Timer "+UIScript.Timer+ ":::::: isgameoverPanelOn "+ StaticClass.isGameOverPanelOn + ":::::: NoOfPlaysFromStarting "+ PlayerPrefs.GetInt("NoOfPlaysFromStarting"));
				StaticClass.isGamePaused = false;
				TutorialHand.SetActive(false);
				Time.timeScale = 1f;
				TutorialText.gameObject.SetActive(false);

			}
			// The first frame after a swipe adds one to the stored NoOfPlaysFromStarting, and
			// isScoreSet stops a second count in this scene. Once the count passes 10, the
			// tutorial condition above no longer fires.
			if (isPlayerTouched == true && !isScoreSet)
			{
				PlayerPrefs.SetInt("NoOfPlaysFromStarting", PlayerPrefs.GetInt("NoOfPlaysFromStarting") + 1);
				isScoreSet = true;
			}	
			// Swipes are ignored while the ad panel is open or after the ball has died.
			if(!StaticClass.isAdPanelOn && Input.touchCount > 0 && StaticClass.isBallAlive){
				foreach (var touch in Input.touches)
				{
					switch(touch.phase){
						case TouchPhase.Began:
							isSwipe = true;
							fingerStartTime = Time.time;
							fingerStartPos = touch.position;
							break;
						case TouchPhase.Canceled:
							isSwipe = false;
							break;
						case TouchPhase.Ended:
							// Example: Began at (100,100) and Ended at (110,200) 0.3 s later gives
							// a distance of about 100.5 in under 0.8 s, so the gesture qualifies.
							// Since |dy| 100 beats |dx| 10, swipeType becomes (0,1), an up swipe.
							float gestureTime = Time.time - fingerStartTime;
							float gestureDist = (touch.position - fingerStartPos).magnitude;

							if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist) {
								Vector2 direction = touch.position - fingerStartPos;
								Vector2 swipeType = Vector2.zero;
								
								if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)) {

									swipeType = Vector2.right * Mathf.Sign(direction.x);
								}
								else {
									swipeType = Vector2.up * Mathf.Sign(direction.y);
								}
								// Only the dominant axis counts. A mostly horizontal swipe gets a
								// swipeType with y of 0, so it is dropped here and no switch
								// happens.
								if (swipeType.y != 0.0f) {
									isPlayerTouched = true;
									// Up swipes go first to third, third to second and second to
									// first. Each branch hides the old ball's trail, sprite and
									// collider, shows the new one, then flips the flags so one
									// flag stays true.
									if (swipeType.y > 0.0f) {
										AudioSource.clip = SwitchBall;
										// The switch sound plays only when the Sound preference is
										// 1.
										if (PlayerPrefs.GetInt("Sound") == 1)
										{
											AudioSource.Play();
										}
										if(isFirst) { // if first , change to 3rd
											FirstBallTrailRenderer.enabled = false;
											FirstBallSpriteRender.sprite = null;
											FirstBallCollider.enabled = false;
											ThirdBallTrailRenderer.enabled = true;
											ThirdBallSpriteRenderer.sprite = BallSprite;
											ThirdBallCollider.enabled = true;
											isFirst = false;
											isThird = true;
											switches++;
											SwitchesText.text = switches.ToString();
										}
										else if(isSecond) { // if second , change to first
											SecondBallTrailRenderer.enabled = false;
											SecondBallSpriteRenderer.sprite = null;
											SecondBallCollider.enabled = false;
											FirstBallTrailRenderer.enabled = true;
											FirstBallSpriteRender.sprite = BallSprite;
											FirstBallCollider.enabled = true;
											isSecond = false;
											isFirst = true;
											switches++;
											SwitchesText.text = switches.ToString();
										}
										else if(isThird) { // if third , change to second
											ThirdBallTrailRenderer.enabled = false;
											ThirdBallSpriteRenderer.sprite = null;
											ThirdBallCollider.enabled = false;
											SecondBallTrailRenderer.enabled = true;
											SecondBallCollider.enabled = true;
											SecondBallSpriteRenderer.sprite = BallSprite;
											isSecond = true;
											isThird = false;
											switches++;
											SwitchesText.text = switches.ToString();
										}
									} else {
										// Down swipes go first to second, second to third and
										// third to first. The final else handles the third ball
										// and also any state where no flag is set.
										AudioSource.clip = SwitchBall;
										if (PlayerPrefs.GetInt("Sound") == 1)
										{
											AudioSource.Play();
										}
										if(isFirst) { // if first , change to 2nd
											FirstBallTrailRenderer.enabled = false;
											FirstBallSpriteRender.sprite = null;
											FirstBallCollider.enabled = false;
											SecondBallTrailRenderer.enabled = true;
											SecondBallSpriteRenderer.sprite = BallSprite;
											SecondBallCollider.enabled = true;
											isFirst = false;
											isSecond = true;
											switches++;
											SwitchesText.text = switches.ToString();
										}
										else if(isSecond) {  // if second, change to 3rd
											SecondBallTrailRenderer.enabled = false;
											SecondBallSpriteRenderer.sprite = null;
											SecondBallCollider.enabled = false;
											ThirdBallTrailRenderer.enabled = true;
											ThirdBallSpriteRenderer.sprite = BallSprite;
											ThirdBallCollider.enabled = true;
											isSecond = false;
											isThird = true;
											switches++;
											SwitchesText.text = switches.ToString();
										}
										else {	 // if third , change to 1st
											ThirdBallTrailRenderer.enabled = false;
											ThirdBallSpriteRenderer.sprite = null;
											ThirdBallCollider.enabled = false;
											FirstBallTrailRenderer.enabled = true;
											FirstBallCollider.enabled = true;
											FirstBallSpriteRender.sprite = BallSprite;
											isFirst = true;
											isThird = false;
											switches++;
											SwitchesText.text = switches.ToString();
										}
									}
								}
							}
							break;
						default:
							break;
					}
				}
			}
        }
		/// <summary>
		/// Returns the ball currently shown. ThirdBall is the fallback when neither of the first
		/// two flags is set.
		/// </summary>
		public GameObject getSyncedBall() {
			if(isFirst){
				return FirstBall;
			}
			else if(isSecond){
				return SecondBall;
			}
			return ThirdBall;
		}
    }
