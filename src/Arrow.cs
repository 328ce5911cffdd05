/*
 * Turns the object along its Rigidbody2D velocity each frame while inshot is set and it moves.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public bool inshot = false;
    void Start()
    {

    }

    void Update()
    {
        if (inshot && GetComponent<Rigidbody2D>().velocity != Vector2.zero)
        {
            transform.rotation = Quaternion.LookRotation(GetComponent<Rigidbody2D>().velocity);
        }
    }
}
