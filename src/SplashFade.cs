/*
 * Shows a splash image that fades in and then out, and starts loading the "STB" scene in the
 * background. Awake sets the AdFrequency preference to 1 on every launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class SplashFade : MonoBehaviour {
	//transparent splash image
	public Image splashImage;

    AsyncOperation ao;

    void Awake() {
        if (PlayerPrefs.HasKey ("AdFrequency")){
            PlayerPrefs.SetInt("AdFrequency", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AdFrequency", 1);
        }
    }
    IEnumerator Start() {
        splashImage.canvasRenderer.SetAlpha(0.0f);

        FadeIn();
        // The image fades in over 1.5 s and holds until 3 s, then fades out over 2.5 s while
        // loading begins. Scene activation is set only if loading finishes within the next 2 s.
        yield return new WaitForSeconds(3f);
        FadeOut();
        ao = Application.LoadLevelAsync("STB");
        yield return new WaitForSeconds(2f);
        if (ao.isDone)
        {
            ao.allowSceneActivation = true;
        }
    }

    //Fade in function
    void FadeIn() {
        splashImage.CrossFadeAlpha(1.0f, 1.5f, false);
       
    }

    //Fade out function
    void FadeOut() {
        splashImage.CrossFadeAlpha(0.0f, 2.5f, false);
    }


}
