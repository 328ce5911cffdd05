using UnityEngine;

/// <summary>
/// The enemy's rocket, tagged "b41".
/// </summary>
public class B41Bullet : MonoBehaviour
{
    /// <summary>
    /// With true the rocket is removed at once; with false it is shot down: it stops being a
    /// "b41" threat, falls under gravity with whatever is stuck in it, and is removed 3 s later.
    /// </summary>
    public void DestroyBullet(bool explode)
    {
        if (explode)
        {
            Destroy(gameObject);
            return;
        }
        gameObject.tag = "Untagged";
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        Destroy(gameObject, 3f);
    }
}
