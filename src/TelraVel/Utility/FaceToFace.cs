using UnityEngine;

/// <summary>
/// True when the dot product reaches the cosine of intersectionAngle. For unit vectors with the
/// default 20 degrees (cos ≈ 0.94), that means at most 20 degrees apart.
/// </summary>
public class FaceToFace : MonoBehaviour {
	public float intersectionAngle = 20;	// 可接受的方向交角(单位：度)
	private float cosThreshold;

	void Start () {
		cosThreshold = Mathf.Cos(Mathf.Deg2Rad * intersectionAngle);
	}
	
	public bool IsFaceToFace(Vector3 curDirection, Vector3 targetDirection) {
		return (Vector3.Dot(curDirection, targetDirection) >= cosThreshold) ? true : false;
	}
}
