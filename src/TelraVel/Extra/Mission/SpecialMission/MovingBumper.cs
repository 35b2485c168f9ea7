using UnityEngine;

/// <summary>
/// Slides the bumper along x while a flipper button is held: +0.01 per physics step for the left
/// flipper and -0.01 for the right. The left flipper wins if both are held. Position is clamped to
/// [-1.68, -1.0]. Only x changes, with y and z kept from the start position. In the Lost state the
/// transform returns to the start position every frame.
/// </summary>
public class MovingBumper : MonoBehaviour {
	public FlipperController flipperLeft;
	public FlipperController flipperRight;
	private Rigidbody mRigidbody;
	private Transform mTransform;
	private float targetMovement;
	private Vector3 targetPosition;
	private Vector3 originPosition;
	private int direction = 1;
	private float deltaMovement = 0.01f;
	private float minXPosition = - 1.68f, maxXPosition = -1.0f;
	
	void Start () {
		mRigidbody = rigidbody;
		mTransform = transform;
		originPosition = mRigidbody.position;
		targetPosition = originPosition;
		
	}
	
	void FixedUpdate() {
		if (flipperLeft.IsButtonDown) {
			direction = 1;
			Move ();
		} else if (flipperRight.IsButtonDown) {
			direction = -1;
			Move ();
		}
		
	}
	
	private void Move() {
		targetMovement = mRigidbody.position.x + direction * deltaMovement;
		targetMovement = Mathf.Clamp(targetMovement, minXPosition, maxXPosition);
		targetPosition.x = targetMovement;
		mRigidbody.MovePosition(targetPosition);
	}
	
	void Update() {
		if (GameController.CurState == GameState.Lost) {
			mTransform.position = originPosition;
		}
	}
}
