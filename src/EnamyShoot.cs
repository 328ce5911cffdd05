using UnityEngine;

/// <summary>
/// The enemy archer; its parts are children tagged "enamybody", the head is named "H" and a
/// part may hold an "armour" child.
/// </summary>
public class EnamyShoot : MonoBehaviour
{
    public bool isArmor = false;
    public int checkdie = 0;
    public bool isdie = false;

    public void OnDie()
    {
        isdie = true;
    }

    public void OndesTroid()
    {
        Destroy(gameObject);
    }
}
