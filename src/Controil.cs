using UnityEngine;

/// <summary>
/// The player; its body parts are children tagged "playerbody".
/// </summary>
public class Controil : MonoBehaviour
{
    public static Controil instance;
    public int checkDie = 300;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The player goes limp: each body part without a body gets one.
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
