/*
 * Pushes the ball away from the contact point with a force that shrinks as the ball hits faster,
 * and awards points, multiplied when the parent has a ScoreRatio. OnCollisionEnter stores the
 * ball, direction and force; FixedUpdate applies the impulse once and clears isCollision.
 */
using UnityEngine;

public class BumperController : MonoBehaviour
{
    Vector3 pos;
    Vector3 forceDirection;

    string pointStr;

    bool isCollision;
    Rigidbody ball;
    
    // bumper force range
	public float force = 2.0f;
	public float minForce = 1.6f;
	public float maxForce = 2.1f;

    // min << slow, max >> fast    
    public float minVelocity = 4.5f;
    public float maxVelocity = 7.5f;

    float velocityRange;
    float sqrMaxVelocity;

    float delayTime = 0.5f;

	public int point = 500;
	int multiply = 1;

    ScoreRatio sr;

    void Start()
    {
        pointStr = point.ToString();
        velocityRange = maxVelocity - minVelocity;

        sr = transform.parent.GetComponent<ScoreRatio>();
    }

	void OnCollisionEnter(Collision other)
    {
		isCollision = true;
        ball = other.rigidbody;
		pos = other.contacts[0].point;
		// Points from the contact to the ball's centre, so the push goes away from the bumper
		// surface.
		forceDirection = other.transform.position - pos;

        // Reversed lerp. With the defaults, a speed of 4.5 or less gives 2.1, a speed of 7.5 or
        // more gives 1.6, and a speed of 6 gives 1.85.
        force = Mathf.Lerp(maxForce, minForce, Mathf.Clamp01((ball.velocity.magnitude - minVelocity) / velocityRange));

        if (point > 0) AddScore(pos);
	}
	
	void FixedUpdate()
    {	   
	    if(isCollision)
        {
		    ball.AddForce(forceDirection.normalized * force, ForceMode.Impulse);
			isCollision = false;
		}
	}

	void AddScore(Vector3 pos)
    {
        multiply = 1;
        if (sr) multiply = sr.GetRatio();

        GameController.AddScore(point * multiply);

        // effect will be handle by ui, not lable 
		pointStr = (multiply * point) + "";

        if (sr)
        {
            pointStr = multiply + " X " + point;      
            Singleton<UIDisplayBoard>.Instance.SetCenterScoreText(pointStr);
            StartCoroutine(DelayAction.Do(delayTime, () => Singleton<UIDisplayBoard>.Instance.SetScoreText()));
        }
	}
}
