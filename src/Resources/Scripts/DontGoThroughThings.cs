/*
 * Keeps a fast rigidbody from passing through colliders in layerMask between physics steps. When a
 * step moves it farther than its own width, a raycast along that movement looks for a collider it
 * skipped. On a hit, the body is placed just short of the hit point and its velocity is cut to a
 * third.
 */
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour {

	public LayerMask layerMask = 0;
	public float skinWidth = .1f;

	float minimumExtent;
	float partialExtent;
	float sqrMinimumExtent;
	Vector3 previousPosition;

	Rigidbody ballRigidbody;

	void Start () {
		ballRigidbody 	 = rigidbody;
		previousPosition = ballRigidbody.position;
		minimumExtent 	 = collider.bounds.extents.x *2;
		// An x extent of 0.5 gives minimumExtent 1, and with skinWidth 0.1 the partialExtent is
		// 0.9.
		partialExtent 	 = minimumExtent*(1f - skinWidth);
		sqrMinimumExtent = minimumExtent * minimumExtent;
	}

	void FixedUpdate () {
		Vector3 movementThisStep   = ballRigidbody.position-previousPosition;
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;
		
		if( movementSqrMagnitude > sqrMinimumExtent){
			float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			RaycastHit raycastHit;

			if (Physics.Raycast(previousPosition, movementThisStep, out raycastHit, movementMagnitude, layerMask.value)){
				Debug.Log( "hit " + raycastHit.collider.gameObject +" at point: " + raycastHit.point );
				ballRigidbody.position = raycastHit.point - (movementThisStep/movementMagnitude)*partialExtent;
				ballRigidbody.velocity = ballRigidbody.velocity/3;
			}
		}

		previousPosition = ballRigidbody.position;
	}

	/// <summary>
	/// Call this after moving the body directly, so the jump is not raycast as movement.
	/// </summary>
	public void ResetPreviousPosition( Vector3 currentPosition ) {
		previousPosition = currentPosition;
	}
}
