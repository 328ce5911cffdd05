/*
 * Defines empty Start and Update, so the component does nothing.
 */
using UnityEngine;

public class CheckHandEnamy : MonoBehaviour
{
    void Start()
    {
        


    }

    void Update()
    {

     

    }
}
