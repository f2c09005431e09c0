/*
 * Spawns a short-lived particle effect at this object's position when ProduceParticleSystem is
 * called, as the mission coroutine does for each object tagged VictoryParticleSystem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class ParticleSystemScript : MonoBehaviour {
    bool isParticleSystemPlayed;
    public GameObject ParticleSystemForBestScore;
    // Use this for initialization
    void Start() {
        isParticleSystemPlayed = false;
    } 

    public void ProduceParticleSystem(GameObject caller) {
        if(!isParticleSystemPlayed) {

            // Parented to the main camera so it follows the view, and destroyed three seconds
            // later.
            GameObject pt = Instantiate(ParticleSystemForBestScore, transform.position, Quaternion.identity);
            pt.transform.SetParent(GameObject.FindGameObjectWithTag("MainCamera").transform);
            Destroy(pt, 3.0f);

        }

    }
}
