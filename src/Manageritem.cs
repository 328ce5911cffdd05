using UnityEngine;

/// <summary>
/// Drops an hp item for the player when the player runs low.
/// </summary>
public class Manageritem : MonoBehaviour
{
    public static Manageritem instance;
    public GameObject itemHp;
    public int lowHp = 100;

    void Awake()
    {
        instance = this;
    }

    public void CheckHp(Vector3 position)
    {
        if (Controil.instance.checkDie <= lowHp)
        {
            Instantiate(itemHp, position, Quaternion.identity);
        }
    }
}
