/*
 * Handles what an arrow's trigger child does when it touches another collider, branching on that
 * collider's tag or name. The child's transform parent carries the Arrow component and a
 * Rigidbody2D, and most branches first test for that body. Sticking branches clear Arrow.inshot,
 * stop the arrow, reparent it to the struck object and destroy its Rigidbody2D. Enemy branches
 * raise counters on EnamyGun, EnamyShoot or Enmayrun at the struck root and call their death
 * methods at set thresholds. GetAchy knocks struck parts loose on a later frame, and DestroiArchy,
 * invoked three seconds after a hit, removes the arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchyCollision : MonoBehaviour
{
    Rigidbody2D rb;
    /// <summary>
    /// Captured once in Start, which needs this object to have a transform parent; most branches
    /// stop, move or destroy this object rather than the child.
    /// </summary>
    GameObject parent;
    /// <summary>
    /// When set, an EnamyShoot hit adds 2 and calls OnDie at once, and an Enmayrun hit adds 6
    /// instead of 1 or 2.
    /// </summary>
    public bool dieAll = false;
    void Start()
    {
        parent = transform.parent.gameObject;
    }
    /// <summary>
    /// The blocks are separate if statements, so one contact can run several, e.g. an enamybody
    /// collider named CH runs its own block and then the CH block. Unity defers Destroy to the end
    /// of the frame, so a Rigidbody2D destroyed in an earlier block is still found by later ones in
    /// the same call.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Fires only while both the arrow and the b41 object are moving; the arrow removes that
        // object through DestroyBullet and sticks to it.
        if(coll.gameObject.CompareTag("b41") && parent.GetComponent<Rigidbody2D>() && parent.GetComponent<Rigidbody2D>().velocity != Vector2.zero && coll.GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {
            coll.gameObject.GetComponent<B41Bullet>().DestroyBullet(false);
            // inshot is cleared before the body is destroyed, since Arrow.Update reads the
            // Rigidbody2D velocity only while inshot is true.
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            parent.GetComponent<Rigidbody2D>().gravityScale = 0f;
            parent.transform.SetParent(coll.transform);
            parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Destroy(parent.GetComponent<Rigidbody2D>());
            // Disabling the trigger stops further contacts from this child while the arrow waits
            // out the 3-second Invoke.
            GetComponent<BoxCollider2D>().enabled = false;
            Invoke("DestroiArchy", 3f);
        }

        if(coll.gameObject.CompareTag("enamygun") && parent.GetComponent<Rigidbody2D>())
        {
            if(coll.transform.root.GetComponent<EnamyGun>())
            {
                // hp counts down by one per hit, and OnDie runs on the hit that finds it already
                // at 0; with hp 1 the first hit leaves 0 and the second kills.
                if (coll.transform.root.GetComponent<EnamyGun>().hp > 0)
                {
                    coll.transform.root.GetComponent<EnamyGun>().hp--;
                }
                else
                {
                    coll.transform.root.GetComponent<EnamyGun>().OnDie();
                    // The struck collider's own Rigidbody2D is flung at three times the arrow's
                    // velocity, e.g. arrow (4,-2) gives (12,-6).
                    coll.GetComponent<Rigidbody2D>().velocity = parent.GetComponent<Rigidbody2D>().velocity * 3f;
                }
            }

            parent.gameObject.GetComponent<Arrow>().inshot = false;
            parent.GetComponent<Rigidbody2D>().gravityScale = 0f;
            parent.transform.SetParent(coll.transform);
            parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            Destroy(parent.GetComponent<Rigidbody2D>());
            GetComponent<BoxCollider2D>().enabled = false;
            Invoke("DestroiArchy", 3f);
        }


        if(coll.gameObject.CompareTag("enamybody") && parent.GetComponent<Rigidbody2D>() && coll.transform.root && coll.transform.root.gameObject.GetComponent<EnamyShoot>())
        {
            if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor)
            {
                if (!transform.parent.gameObject.GetComponent<Rigidbody2D>())
                {
                      rb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
                }
                GameObject ob = null;
                // Armoured enemies are handled through a child named armour under the struck
                // collider.
                if (coll.transform.Find("armour"))
                {
                    ob = coll.transform.Find("armour").gameObject;
                }
                if (ob)
                {
                    // An armour that already has a Rigidbody2D was knocked off before, so the
                    // arrow just sticks in the struck part.
                    if (ob.GetComponent<Rigidbody2D>())
                    {
                        Destroy(GetComponent<BoxCollider2D>());
                        parent.gameObject.GetComponent<Arrow>().inshot = false;
                        parent.transform.SetParent(coll.transform);
                        Destroy(parent.GetComponent<Rigidbody2D>());
                    }
                    else
                    {
                        SoundManager.Instance.GetSoundMetal();
                        // First armoured hit: the armour gets a Rigidbody2D and flies off; the
                        // integer Random.Range overloads give torque from -1000 to 999 and
                        // velocity parts from -8 to 7, and the arrow keeps its body with gravity
                        // on, so it bounces away instead of sticking.
                        ob.AddComponent<Rigidbody2D>();
                        ob.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-1000, 1000));
                        ob.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-8, 8), Random.Range(-8, 8));
                        Destroy(GetComponent<BoxCollider2D>());
                        parent.gameObject.GetComponent<Arrow>().inshot = false;
                        parent.GetComponent<Rigidbody2D>().gravityScale = 1f;
                        parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                        parent.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-1000, 1000));
                        parent.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-8,8), Random.Range(-8, 8));
                    }

                }


                // The count rises even when no armour child was found; isArmor is cleared only
                // when the sum lands exactly on 0, that is when checkdie was -1 before this hit.
                coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 1;
                if(coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 0)
                {
                    coll.transform.root.gameObject.GetComponent<EnamyShoot>().isArmor = false;
                }
                Invoke("DestroiArchy", 3f);
            }
            else
            {
                // Unarmoured hit: the arrow sticks in the struck part, and child 0 of this object
                // is shown for parts not named CH.
                Destroy(GetComponent<BoxCollider2D>());
                parent.gameObject.GetComponent<Arrow>().inshot = false;
                parent.transform.SetParent(coll.transform);
                if(coll.gameObject.name != "CH")
                if (coll.transform.root.gameObject.GetComponent<EnamyShoot>())
                {
                    transform.GetChild(0).gameObject.SetActive(true);

                }
                if (coll.transform.root.gameObject.GetComponent<EnamyShoot>())
                {
                    if (!coll.transform.root.gameObject.GetComponent<EnamyShoot>().isdie)
                    {
                        SoundManager.Instance.GetSoundHit();
                    }

                    if (dieAll)
                    {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 2;
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                    }
                    else
                    {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie += 1;
                    }

                    // From two hits on, the struck part is knocked loose, and OnDie runs only when
                    // the count equals exactly 2 and the enemy is not dead yet, so no hit calls it
                    // twice.
                    if(coll.transform.root && coll.transform.root.gameObject.GetComponent<EnamyShoot>() && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie >= 2)
                    {
                        StartCoroutine(GetAchy(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                        if (coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 2 && !coll.transform.root.gameObject.GetComponent<EnamyShoot>().isdie)
                        {
                            coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();
                        }
                    }

                    // Within this class the count only grows, so this test matches at most once;
                    // four plain hits from 0 go 1, 2, 3, 4 and the fourth calls OndesTroid, while
                    // a dieAll step of 2 from 3 skips it.
                    if (coll.transform.root.gameObject && coll.transform.root.gameObject.GetComponent<EnamyShoot>() && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie == 4)
                    {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().OndesTroid();
                    }
                    // A hit on the part named "H" kills at once while the count is below 2; from 2
                    // on, the block above has already knocked it loose.
                    if(coll.gameObject.name == "H" && coll.transform.root.gameObject.GetComponent<EnamyShoot>().checkdie < 2 && coll.transform.root.gameObject.GetComponent<EnamyShoot>())
                    {
                        coll.transform.root.gameObject.GetComponent<EnamyShoot>().OnDie();

                        StartCoroutine(GetAchy(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                    }

                }
                else if(coll.gameObject.name != "CH")
                {
                    StartCoroutine(GetAchy(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));

                }
               
                if(coll.gameObject.name == "CH")
                {
                    Debug.Log("CMMM");
                    StartCoroutine(GetAchy(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
                }
                // GetAchy received the velocity as a copied Vector2, so destroying the body here
                // does not change what the coroutines apply.
                Destroy(parent.GetComponent<Rigidbody2D>());
            }
        }

        // Runs for any collider named CH whatever its tag. Velocity is zeroed first, so GetAchy
        // receives (0,0): a CH part with a Rigidbody2D is stopped, one without gets a body moving
        // at (1,1).
        if (coll.gameObject.name == "CH")
        {
            if (parent.GetComponent<Rigidbody2D>())
            {
                parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            }
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            if (parent.GetComponent<Rigidbody2D>())
                StartCoroutine(GetAchy(coll.gameObject, parent.GetComponent<Rigidbody2D>().velocity));
        }

        // The arrow stops where it is without being reparented and is removed after 3 seconds.
        if (coll.gameObject.CompareTag("tuong"))
        {
            SoundManager.Instance.GetSoundWall();
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            if (parent.GetComponent<Rigidbody2D>())
            {
                parent.GetComponent<Rigidbody2D>().gravityScale = 0f;
                parent.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                Destroy(parent.GetComponent<Rigidbody2D>());
            }

            Invoke("DestroiArchy", 3f);
        }

        if (coll.gameObject.CompareTag("enamurun"))
        {
            SoundManager.Instance.GetSoundHit();
            parent.gameObject.GetComponent<Arrow>().inshot = false;
            GetComponent<BoxCollider2D>().enabled = false;
            if (parent.GetComponent<Rigidbody2D>())
            {
                parent.GetComponent<Rigidbody2D>().gravityScale = 0f;
                Destroy(parent.GetComponent<Rigidbody2D>());
                // Points: dieAll adds 6, a collider named dead adds 2, any other adds 1, and Ondie
                // runs once checkdie reaches hPmax; with hPmax 3, two plain hits give 2 and a dead
                // hit then gives 4, which calls Ondie. Points are counted only while the arrow
                // still had its body.
                if (dieAll)
                {
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 6;

                }
                else if(coll.gameObject.name == "dead")
                {
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 2;

                }
                else
                {
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie += 1;
                }

                if (coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().checkdie >= coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().hPmax)
                {
                    coll.gameObject.transform.root.gameObject.GetComponent<Enmayrun>().Ondie();
                }
            }

            // Here this child, rather than the arrow object, is moved under the struck collider.
            transform.SetParent(coll.transform);
            transform.GetChild(0).gameObject.SetActive(true);
            Invoke("DestroiArchy", 3f);
        }

        // hp and dieall contacts only call FlyflowSin on the other object; the arrow keeps flying.
        if (coll.gameObject.CompareTag("hp"))
        {
            coll.gameObject.GetComponent<FlyflowSin>().OnEnablePaticcal();
        }

        if(coll.gameObject.CompareTag("dieall"))
        {
            coll.gameObject.GetComponent<FlyflowSin>().OnDestroyOb();
        }
    }

    void DestroiArchy()
    {
        Destroy(parent);
    }

    /// <summary>
    /// ob is the struck part and vt the arrow velocity at the moment of the hit.
    /// </summary>
    IEnumerator GetAchy(GameObject ob ,Vector2 vt)
    {
        // Waiting zero seconds still yields, so the changes below happen when the coroutine
        // resumes on a later frame.
        yield return new WaitForSeconds(0f);
        if(ob && ob.GetComponent<Rigidbody2D>())
        {
            // y becomes vt.y squared over 3, never negative, so the part is thrown upward or
            // level: (6,-3) gives (6,3).
            ob.GetComponent<Rigidbody2D>().velocity = new Vector2(vt.x, vt.y * vt.y / 3f);

        }
        else
        {
            // Parts without a body get a Rigidbody2D with gravity, move at (1,1) and have their
            // BoxCollider2D turned off so they no longer collide.
            ob.AddComponent<Rigidbody2D>();
            ob.GetComponent<Rigidbody2D>().velocity = new Vector2(1,1);
            ob.GetComponent<Rigidbody2D>().gravityScale = 1f;
            ob.GetComponent<BoxCollider2D>().enabled = false;

        }
    }

  

   
}
