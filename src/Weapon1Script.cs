/*
 * Each enable schedules a call eight seconds later that destroys collectables and deactivates
 * others; disabling cancels it.
 */
using UnityEngine;

public class Weapon1Script : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("Destroy", 8);
    }

    void Destroy()
    {
        if (gameObject.tag == "Collectable")
        {
            Destroy(gameObject);
        }
        else
            gameObject.SetActive(false);
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
