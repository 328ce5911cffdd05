using UnityEngine;

public class Player : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void Shot()
    {
        // Adds a new Rigidbody2D on every call, so the body falls under physics and starts from
        // rest.
        gameObject.AddComponent<Rigidbody2D>();
        GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
