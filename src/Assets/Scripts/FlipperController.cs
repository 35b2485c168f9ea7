/*
 * Drives one flipper through its hinge joint spring and reads player input for it. Awake picks the
 * side and pressed angle, and Start configures the spring and limits. Each physics step swings the
 * spring target to pressed while the button is held after launch. Update refreshes isButtonDown
 * from touches on Android or from the button elsewhere. OnCollisionExit pushes the ball away from
 * the contact point with a force scaled by its speed.
 */
using UnityEngine;

[RequireComponent (typeof (HingeJoint))]
public class FlipperController : MonoBehaviour {
	
	public float flipperStrength = 300F;
	public float flipperDamper = 1F;
	
	private bool isRight;
	
	public bool IsRight{
		get {
			return isRight;
		}
	}
	
	private string buttonName="Fire1";
	
	private bool touchRight;
	
	private float restPosition;
	private float pressedPosition = -45;
	
	private JointSpring tempSpring;
	private JointLimits tempLimits;
	
	private HingeJoint flipperHingeJoint;
	private Rigidbody flipperRigidbody;
	private Transform flipperTransform;
	
	private bool isGoingToPressedPosition;
	public bool IsGoingToPressedPosition{
		get {
			return isGoingToPressedPosition;
		}
	}
	
	private bool isButtonDown;
	public bool IsButtonDown{
		get{
			return isButtonDown;
		}
	}
	
	public bool IsAtRest () {
		return Vector3.Magnitude (flipperRigidbody.angularVelocity) < 0.0001f ? true : false;
	}
	
	void Awake() {
		
		flipperRigidbody = rigidbody;
		flipperTransform = transform;
		// The side comes only from world x: a flipper left of 0 is marked isRight, uses +45 as its
		// pressed angle and listens to Fire2.
		if(flipperTransform.position.x<0){
			isRight=true;
			pressedPosition=45;
		}else{
			isRight=false;
			pressedPosition = -45;
		}
		if(isRight){
			buttonName="Fire2";
		}
		//set maxAngularVelocity 
		//to prevent flipper flip too fast which will cause a really large force on collision,  
		//then lead to abnormal physic effect
		flipperRigidbody.maxAngularVelocity = maxAngularVelocity;
	}
	
	void Start () {	
		flipperHingeJoint = hingeJoint;
		flipperHingeJoint.useSpring = true;
		tempSpring = flipperHingeJoint.spring;
		tempSpring.spring = flipperStrength;
		tempSpring.damper = flipperDamper;
		flipperHingeJoint.spring = tempSpring;
		
		flipperHingeJoint.useLimits = true;
		// Min and Max order the limits because the pressed angle is -45 on one side and +45 on the
		// other, while rest stays 0.
		tempLimits.min = Mathf.Min(restPosition, pressedPosition);
		tempLimits.max = Mathf.Max(restPosition, pressedPosition);
		flipperHingeJoint.limits = tempLimits;
		
		velocityRange = maxVelocity - minVelocity;
		// ball starts as the main ball from BallController, and each handled collision later
		// replaces it with the body that hit.
		ball = Singleton<BallController>.Instance.Ball.rigidbody;
	}
		
	void FixedUpdate () {
		HingeJointRotation();
	}
	
	private void HingeJointRotation () {
		// The flipper is pressed only after launch and while the button is held. Otherwise,
		// including every step before launch, the spring targets rest.
		if(Singleton<ReadyGo>.Instance.IsShooted&&isButtonDown){
		  GoToPressedPosition();
		}else{
		  GoToRestPosition();
		}	
	}
	
	private void GoToPressedPosition () {
		// The flag makes the spring write and the flipper sound happen once per press, not on
		// every physics step.
		if (!isGoingToPressedPosition) {
			tempSpring.targetPosition = pressedPosition;
			flipperHingeJoint.spring = tempSpring;
			isGoingToPressedPosition = true;
			Singleton<SoundManager>.Instance.Play(Sound.FLIPPER);
		}
	}                
	
	public void GoToRestPosition () {
		if (isGoingToPressedPosition) {
			tempSpring.targetPosition = restPosition;
			flipperHingeJoint.spring = tempSpring;
			isGoingToPressedPosition = false;
		}
	}
	
	private float minVelocityAfterCollision = 2;
	private float velocityThreshold = 1;
	public float minForce = 5;
	public float maxForce = 9;
	private float maxVelocity=7;
	private float minVelocity=1;
	void OnCollisionExit(Collision other) {
		// process collision only if flippers are up
		if(isButtonDown){
			Debuger.Log("flipper up.");
			ball=other.rigidbody;
			direction=ball.velocity;
			directionNormalized=direction.normalized;
			directionMagnitude=direction.magnitude;
			// A ball leaving with a vertical speed of 1 or less gets no push.
			if(Mathf.Abs(direction.y)<=velocityThreshold){
				return;
			}
			Vector3 point = Vector3.zero;
			if (other.contacts.Length > 0)
	            point = other.contacts [0].point;
			
			// The push points from the contact to the ball's center. If no contacts are reported,
			// the world origin is used as the point.
			directionNormalized = Vector3.Normalize(ball.position - point);
		
			// The force scales linearly from minForce at speed 1 to maxForce at speed 7 and is
			// clamped outside that range. For example, speed 4 gives (4-1)/6 = 0.5, so Lerp(5, 9,
			// 0.5) = 7.
			forceDirection = directionNormalized*Mathf.Lerp (minForce, maxForce, Mathf.Clamp01((directionMagnitude - minVelocity)/ velocityRange));
		
			Debuger.Log ("Flipper Right: " + isRight + ", force magnitude: " + forceDirection.magnitude + " , with direction: " + forceDirection);

			// A ball slower than 2 first has its velocity set to 2 along the push, and then the
			// velocity change is added.
			if (directionMagnitude < minVelocityAfterCollision) {
				ball.velocity = directionNormalized * minVelocityAfterCollision;
			}
			ball.AddForce(forceDirection,ForceMode.VelocityChange);
		}		
		
	}
	
	//control ball movement manually
	private Rigidbody ball;
	private float velocityRange;
	private Vector3 direction;
	private Vector3 directionNormalized;
	private float directionMagnitude;
	private Vector3 forceDirection;
	private bool isPositionManuallyChanged;
	
	public float maxAngularVelocity=20;
	void Update () {
		//control ball once more if need
		if (isPositionManuallyChanged) {
			ball.position = ball.position + 0.2f*directionNormalized;
			isPositionManuallyChanged=false;
		}
		//player input, when ball lauched.
		if (Singleton<ReadyGo>.Instance.IsShooted && GameController.CurState == GameState.Playing && !GameController.IsPause) {
			if(Application.platform == RuntimePlatform.Android){
				InputOnAndroid();
			}else{
				InputOnWindows();
			}
		} 
		// On a loss the button is released, so the next physics step returns the flipper to rest.
		if(GameController.CurState==GameState.Lost){
			isButtonDown=false;
		}
		
		count++;
	}
	
	private void InputOnAndroid(){
		// isButtonDown is cleared every frame, so the flipper stays pressed only while a touch on
		// its side persists.
		isButtonDown=false;
		if(Input.touchCount>0){
		   for(int i=0;i<Input.touchCount;++i){
			 // A touch at or right of the screen's middle counts as right, and any touch on the
			 // flipper's own side presses it.
			 if(Input.GetTouch(i).position.x<Screen.width/2){
				touchRight=false;
			 }else{
				touchRight=true;
			 }
			 if(touchRight==isRight){
			   isButtonDown=true;
			   break;
			 }
		  }
		}
	}
	
	private void InputOnWindows(){
		
		if (Input.GetButton (buttonName)) {
			isButtonDown=true;
		}else{
			isButtonDown=false;
		}
	}
	
	private string fileName;
	
	int count=0;
}
