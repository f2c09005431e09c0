/*
 * Spawns weapons and collectables in three lanes given by the quads. GenerateWeapon runs every 1.6
 * seconds; below score 100 it picks a lane, places a pooled weapon there through layer and, half
 * the time, spawns a collectable in another lane. Above 100 it cancels itself and
 * GenerateFastWeapons takes over every second with the same choices. Weapon types come from
 * WeaponList, drawn without replacement and refilled with a score-dependent mix when empty. Type 2
 * shows its lane's warning object for two seconds, and the warnings are destroyed once the ball
 * dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponGeneration : MonoBehaviour
{
    public GameObject FirstQuad;
    public GameObject SecondQuad;
    public GameObject ThirdQuad;
    public GameObject FirstQuadWarning;
    public GameObject SecondQuadWarning;
    public GameObject ThirdQuadWarning;
    public GameObject[] Weapon;
    public GameObject CollectableObject;

    private Vector3 pos;
    private List<int> WeaponList;

    GameObject obj;

    // Use this for initialization
    void Start()
    {
        // Four zeros preload the list, so the first four weapons are all type 0.
        WeaponList = new List<int>();

        for (int i = 0; i < 4; i++)
        {
            WeaponList.Add(0);
        }
        InvokeRepeating("GenerateWeapon", 0f, 1.6f);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so warnings are removed as soon as the ball dies.
        if (!StaticClass.isBallAlive)
        {
            Destroy(FirstQuadWarning);
            Destroy(SecondQuadWarning);
            Destroy(ThirdQuadWarning);
        }
    }

    void GenerateFastWeapons()
    {
        if (StaticClass.isBallAlive && UIScript.Score > 100)
        {
            // Integer Range excludes the maximum, so this picks lane 1, 2 or 3.
            int randomNo = Random.Range(1, 4);
            switch (randomNo)
            {
                case 1:
                    layer(FirstQuad);

                    // Range(1, 5) yields 1 to 4, so the even test passes half the time; the inner
                    // test then picks either other lane, each with a one in four chance overall.
                    if (Random.Range(1, 5) % 2 == 0)
                    {
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            Collectable(SecondQuad, -2.2f, -0.2f);
                        }
                        else
                            Collectable(ThirdQuad, -12.3f, -9.7f);
                    }

                    break;

                case 2:
                    layer(SecondQuad);
                    if (Random.Range(1, 5) % 2 == 0)
                    {
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            Collectable(FirstQuad, 7.7f, 10.3f);
                        }
                        else
                            Collectable(ThirdQuad, -9.7f, -12.3f);
                    }

                    break;

                case 3:
                    layer(ThirdQuad);
                    if (Random.Range(1, 5) % 2 == 0)
                    {
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            Collectable(SecondQuad, -2.2f, -0.2f);
                        }
                        else
                            Collectable(FirstQuad, 7.7f, 10.3f);
                    }

                    break;
            }
        }
    }

    void GenerateWeapon()
    {
        if (StaticClass.isBallAlive)
        {
            // At a score of exactly 100 neither branch runs, so that tick spawns nothing.
            if (UIScript.Score < 100)
            {
                int randomNo = Random.Range(1, 4);
                switch (randomNo)
                {
                    case 1:
                        layer(FirstQuad);
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            if (Random.Range(1, 5) % 2 == 0)
                            {
                                Collectable(SecondQuad, -2.2f, -0.2f);
                            }
                            else
                                Collectable(ThirdQuad, -12.3f, -9.7f);
                        }

                        break;

                    case 2:
                        layer(SecondQuad);
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            if (Random.Range(1, 5) % 2 == 0)
                            {
                                Collectable(FirstQuad, 7.7f, 10.3f);
                            }
                            else
                                Collectable(ThirdQuad, -9.7f, -12.3f);
                        }

                        break;

                    case 3:
                        layer(ThirdQuad);
                        if (Random.Range(1, 5) % 2 == 0)
                        {
                            if (Random.Range(1, 5) % 2 == 0)
                            {
                                Collectable(SecondQuad, -2.2f, -0.2f);
                            }
                            else
                                Collectable(FirstQuad, 7.7f, 10.3f);
                        }

                        break;

                }
            }

            else if (UIScript.Score > 100)
            {
                // CancelInvoke stops this repeating call, so the switch to the one-second fast
                // spawner happens once.
                CancelInvoke();
                InvokeRepeating("GenerateFastWeapons", 0f, 1f);
            }

        }
    }

    /// <summary>
    /// Only called when the list is empty. Under 20 it adds eight 0s and one 2; from 20 to 50, four
    /// 0s and eight 2s; from 50 to 100, seven 0s and five 2s; otherwise three 0s, six 1s and six
    /// 2s. The mix is fixed at refill time, so a list filled at score 19 keeps that mix past 20.
    /// </summary>
    void initializeWeaponList()
    {
        if (StaticClass.isBallAlive)
        {
            if (UIScript.Score < 20f)
            {
                for (int i = 0; i < 8; i++)
                {
                    WeaponList.Add(0);
                }
                WeaponList.Add(2);
            }

            else if (UIScript.Score >= 20f && UIScript.Score < 50f)
            {
                for (int i = 0; i < 4; i++)
                {
                    WeaponList.Add(0);
                }
                for (int i = 0; i < 8; i++)
                {
                    WeaponList.Add(2);
                }
            }

            else if (UIScript.Score >= 50f && UIScript.Score < 100)
            {
                for (int i = 0; i < 7; i++)
                {
                    WeaponList.Add(0);
                }
                for (int i = 0; i < 5; i++)
                {
                    WeaponList.Add(2);
                }
            }

            else
            {
                for (int i = 0; i < 3; i++)
                {
                    WeaponList.Add(0);
                }

                for (int i = 0; i < 6; i++)
                {
                    WeaponList.Add(1);
                }
                for (int i = 0; i < 6; i++)
                {
                    WeaponList.Add(2);
                }

            }
        }
    }

    /// <summary>
    /// Removes the drawn entry, so each entry is used once per refill.
    /// </summary>
    int getNumber()
    {
        int listIndex = Random.Range(0, WeaponList.Count);
        int num = WeaponList[listIndex];
        WeaponList.RemoveAt(listIndex);
        return num;
    }

    int getWeaponNumber()
    {
        if (WeaponList.Count == 0)
        {
            initializeWeaponList();
            return getNumber();
        }

        else
        {
            return getNumber();
        }
    }

    /// <summary>
    /// Builds a spawn point in lane g at depth 1, with a y range chosen by lane and weapon type,
    /// then places a pooled object of that type there.
    /// </summary>
    void layer(GameObject g)
    {
        if (StaticClass.isBallAlive)
        {
            Vector3 pos1 = g.transform.position;

            pos = g.transform.position;
            pos.z = 1;

            int Number = getWeaponNumber();

            // Type 0 uses the widest y range in each lane.
            if (Number == 0)
            {
                if (g.gameObject == FirstQuad)
                {
                    pos.y = Random.Range(6, 11.9f);
                }

                else if (g.gameObject == SecondQuad)
                {
                    pos.y = Random.Range(-4, 1.9f);
                }

                else
                {
                    pos.y = Random.Range(-14, -8.1f);
                }
            }

            else if (Number == 1)
            {
                // Type 1 uses a narrower y range in each lane.
                if (g.gameObject == FirstQuad)
                {
                    pos.y = Random.Range(7.4f, 10.4f);
                }

                else if (g.gameObject == SecondQuad)
                {
                    pos.y = Random.Range(-2.9f, 0.6f);
                }

                else
                {
                    pos.y = Random.Range(-12.7f, -9.3f);
                }
            }

            else if (Number == 2)
            {
                // Type 2 first shows the lane's warning and starts a two-second timer to hide it.
                if (g.gameObject == FirstQuad)
                {
                    FirstQuadWarning.SetActive(true);
                    StartCoroutine(waitForSecond(FirstQuadWarning));
                    pos.y = Random.Range(6.31f, 11.57f);
                }

                else if (g.gameObject == SecondQuad)
                {
                    SecondQuadWarning.SetActive(true);
                    StartCoroutine(waitForSecond(SecondQuadWarning));
                    pos.y = Random.Range(-3.46f, 1.55f);
                }

                else
                {
                    ThirdQuadWarning.SetActive(true);
                    StartCoroutine(waitForSecond(ThirdQuadWarning));
                    pos.y = Random.Range(-13.57f, -8.23f);
                }
            }


            // Each type has its own pool; if no pooled object comes back, nothing spawns this
            // tick, though a type 2 warning is already showing.
            if (Number == 0)
            {
                obj = ObjectPooler.current.getPooledObject1();

                if (obj == null) return;

                obj.transform.position = pos;
                // The weapon takes the generator's rotation, not the lane's.
                obj.transform.rotation = transform.rotation;
                obj.SetActive(true);
            }

            else if (Number == 1)
            {
                obj = ObjectPooler.current.getPooledObject2();

                if (obj == null) return;

                obj.transform.position = pos;
                obj.transform.rotation = transform.rotation;
                obj.SetActive(true);
            }

            else if (Number == 2)
            {
                obj = ObjectPooler.current.getPooledObject3();

                if (obj == null) return;

                obj.transform.position = pos;
                obj.transform.rotation = transform.rotation;
                obj.SetActive(true);
            }

            g.transform.position = pos1;
        }
    }

    /// <summary>
    /// Creates a new collectable at a random y between lower and upper in lane g, at depth 1.
    /// </summary>
    void Collectable(GameObject g, float lower, float upper)
    {
        Vector3 pos1 = g.transform.position;

        pos = g.transform.position;
        pos.y = Random.Range(lower, upper);
        pos.z = 1;

        Instantiate(CollectableObject, pos, Quaternion.identity);

        g.transform.position = pos1;
    }

    /// <summary>
    /// Hides the warning after two seconds only while the ball is alive; otherwise Update destroys
    /// it.
    /// </summary>
    IEnumerator waitForSecond(GameObject g)
    {
        yield return new WaitForSeconds(2);
        if (StaticClass.isBallAlive)
        {
            g.SetActive(false);
        }
    }


}
