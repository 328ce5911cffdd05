using UnityEngine;

/// <summary>
/// The running enemy; its parts are children tagged "enamurun", and a hit on the part named
/// "dead" counts double.
/// </summary>
public class Enmayrun : MonoBehaviour
{
    public int checkdie = 0;
    public int hPmax = 3;

    public void Ondie()
    {
        Destroy(gameObject);
    }
}
