/*
 * Damages a player on contact: a collider tagged "playerbody" loses 100 from its root Controil's
 * checkDie, and at zero or below the UI slider updates, OnDie runs and the body gets a random
 * shove. Any such hit also calls Manageritem.CheckHp and spawns a one-second effect.
 */
using UnityEngine;

public class EnamyrunAcyack : MonoBehaviour
{

    public GameObject instanceefct;
    private float focere = 5000;
    private float focereposition = 1;

    void Start()
    {
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "playerbody")
        {
            if(coll.transform.root.gameObject.GetComponent<Controil>() != null)
            {
                coll.transform.root.gameObject.GetComponent<Controil>().checkDie -= 100;
                if (coll.transform.root.gameObject.GetComponent<Controil>().checkDie <= 0)
                {
                Uimanager.instance.StartCoroutine(Uimanager.instance.ChanGevalueSlide(Controil.instance.checkDie));
                     coll.transform.root.gameObject.GetComponent<Controil>().OnDie();
                     // Force axes range from -5000 to 5000 and application-point coordinates from
                     // -1 to 1.
                     coll.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(Random.Range(-focere, focere), Random.Range(-focere, focere)), new Vector2(Random.Range(-focereposition, focereposition), Random.Range(-focereposition, focereposition)));

                }

            }

            Manageritem.instance.CheckHp(transform.position);
            GameObject g = Instantiate(instanceefct, transform.position, Quaternion.identity);
            Destroy(g, 1);
        }
    }
}
