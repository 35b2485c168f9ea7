/*
 * Pushes a ball that hits this bumper along a fixed direction set by its z rotation, with strength
 * scaled by how fast the ball arrived. OnCollisionEnter stores the ball and the force and sets
 * isCollision; the next FixedUpdate applies the impulse once and clears the flag.
 */
using UnityEngine;

public class AngularBumper : MonoBehaviour
{
	public float force = 5.0f;
	int point = 1000;
	int left = -1;
	public float delta = 30;
	
	Vector3 forceDirection;
	float alpha;

	Rigidbody ball;

	bool isCollision;
    bool isAnim = true;

	public Animation belt;
	
	public float minForce = 6f;
	public float maxForce = 9f;

	public float maxVelocity = 9f;
	public float minVelocity = 7f;
    float sqrMaxVelocity;
    float sqrMinVelocity;
    float sqrVelocityRange;
	
    void Start()
    {
        if(transform.position.x < 0) left = 1;
		// left is 1 when x < 0 and -1 otherwise, which mirrors the tilt: z rotation 90, delta 30
		// and x < 0 give 30 degrees.
		alpha = Mathf.Deg2Rad * (transform.eulerAngles.z - 90 + delta * left);
		forceDirection = new Vector3(Mathf.Cos(alpha), Mathf.Sin(alpha), 0);

        sqrMinVelocity = minVelocity * minVelocity;
        sqrVelocityRange = maxVelocity * maxVelocity - sqrMinVelocity;

        if (Performance.IsLowPhone()) isAnim = false;
        if (isAnim) belt["Take 001"].speed = 3;
    }

	void OnCollisionEnter(Collision other)
    {
		isCollision = true;

        Singleton<SoundManager>.Instance.Play(Sound.TRIBUMPER);

        ball = other.rigidbody;

        // A squared speed at or below minVelocity² gives minForce, and at or above maxVelocity²
        // gives maxForce.
        force = Mathf.Lerp(minForce, maxForce, Mathf.Clamp01((ball.velocity.sqrMagnitude - sqrMinVelocity) / sqrVelocityRange));

        GameController.AddScore(point);

        if (isAnim) StartCoroutine(DelayAction.Do(0.1f, () => belt.Play()));
	}
	
	void FixedUpdate()
    {
	    if(isCollision)
        {
		    ball.AddForce(forceDirection * force, ForceMode.Impulse);
			isCollision = false;
		}
	}
}
