/*
 * Computes and fires an arc for its Rigidbody2D toward target, rising h above the start. Start
 * holds the body weightless until Launch, which detaches the object, sets the global 2D gravity
 * and applies the computed velocity. GetPosition picks a random target and h first, and Update
 * turns the object along its flight and destroys it below y -2.
 */
using UnityEngine;

public class BallLauncher : MonoBehaviour
{

    public Rigidbody2D ball;
    
    public Vector2 target;
    public bool debugPath;
    private float tagetCheck;
    public float h = 25f;
    public float gravity = -18f;
    public bool inshow = false;

    void Start()
    {
        ball = GetComponent<Rigidbody2D>();
        ball.gravityScale = 0f;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
        }

        if (debugPath)
        {
            DrawPath();
        }

        if(inshow)
        {
            transform.rotation = Quaternion.LookRotation(ball.velocity);
        }
        if (transform.position.y < -2)
        { Destroy(this.gameObject);
        }
    }

    public void Launch()
    {
       
        transform.SetParent(null);
        if (ball && ball.GetComponent<Rigidbody2D>())
        {
            // This sets the 2D physics gravity that the Rigidbody2D here falls under, scaled by
            // gravityScale.
            Physics2D.gravity = Vector3.up * gravity;
            ball.gravityScale = 1f;
            // gravityScale 1 makes the body fall under the same gravity used in the calculation,
            // so the arc ends near target.
            ball.velocity = CalculateLaunchData().initialVelocity;
            inshow = true;
        }
    }

    LaunchData CalculateLaunchData()
    {
        // The target height is taken 0.5 below target.y. Flight time is the rise to height h plus
        // the fall to displacementY, which needs gravity negative and displacementY at most h,
        // else a root is NaN. With gravity -18, h 1, displacementY 0 and a gap of 4: each root is
        // 1/3, time 2/3, both speeds 6.
        float displacementY = target.y - 0.5f - ball.position.y;

        Vector3 displacementXZ = new Vector3(target.x - ball.position.x, 0);
        float time = Mathf.Sqrt(-2 * h / gravity) + Mathf.Sqrt(2 * (displacementY - h) / gravity);
        Vector3 velocityY = Vector3.up * Mathf.Sqrt(-2 * gravity * h);
        Vector3 velocityXZ = displacementXZ / time;

        // -Mathf.Sign(gravity) is 1 for negative gravity, keeping the vertical part upward.
        return new LaunchData(velocityXZ + velocityY * -Mathf.Sign(gravity), time);
    }

    void DrawPath()
    {
        LaunchData launchData = CalculateLaunchData();
        Vector3 previousDrawPoint = ball.position;

        // Samples 10 points by time along v·t + g·t²/2 and joins them with Scene view lines.
        int resolution = 10;
        for (int i = 1; i <= resolution; i++)
        {
            float simulationTime = i / (float)resolution * launchData.timeToTarget;
            Vector2 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
            Vector2 drawPoint = ball.position + displacement;


            if (i == 1)
            {

            }

            Debug.DrawLine(previousDrawPoint, drawPoint, Color.green);
            previousDrawPoint = drawPoint;
        }
    }
    float distin = 0;
    // duong ban
    public Vector2 GetPosition()
    {
        // The int overload gives 0 to 3, so r <= 1 picks an integer from -3 to -1 about half the
        // time, otherwise a float from -7 to 2.5.
        float r = Random.Range(0, 4);
        if (r <= 1f)
        {
            distin = Random.Range(-3,0);//set do cach

        } else
        {
            distin = Random.Range(-7f,2.5f);//set do cach
        }
        // target and h are stored, so a later Launch flies this arc; the returned point lies a
        // tenth of the flight time along it.
        target = new Vector2(distin,0);
        h = Random.Range(0.5f,5);
        LaunchData launchData = CalculateLaunchData();
        float simulationTime = 0.1f * launchData.timeToTarget;
        Vector2 displacement = launchData.initialVelocity * simulationTime + Vector3.up * gravity * simulationTime * simulationTime / 2f;
        Vector2 drawPoint = ball.position + displacement;
        return drawPoint;

    }

    public float GetData()
    {


        return Mathf.Abs(h)+ Mathf.Abs(distin);
    }

    struct LaunchData
    {
        public readonly Vector3 initialVelocity;
        public readonly float timeToTarget;

        public LaunchData(Vector3 initialVelocity, float timeToTarget)
        {
            this.initialVelocity = initialVelocity;
            this.timeToTarget = timeToTarget;
        }

    }
}
