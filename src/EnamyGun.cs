using UnityEngine;

/// <summary>
/// The enemy gunner; its parts are children tagged "enamygun".
/// </summary>
public class EnamyGun : MonoBehaviour
{
    public int hp = 2;

    /// <summary>
    /// The gunner falls apart: each part without a body gets one.
    /// </summary>
    public void OnDie()
    {
        foreach (Transform part in transform)
        {
            if (!part.GetComponent<Rigidbody2D>())
            {
                part.gameObject.AddComponent<Rigidbody2D>();
            }
        }
    }
}
