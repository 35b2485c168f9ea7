/*
 * Gives every object tagged Ball or Clone one material from Resources: golden while asked,
 * otherwise the one UICustomBall names.
 */
using UnityEngine;

public class MatController : Singleton<MatController> {

	private const string ballTag = "Ball";
	private const string cloneTag = "Clone";
	private const string matPath = "Materials/";
	private const string goldenMatName = "golden";

	public void SetMaterial() {
		SetMaterial( false );
	}

	// the custom ball's material, or the golden one while a golden ball runs
	public void SetMaterial( bool isGolden ) {
		string matName = isGolden ? goldenMatName : UICustomBall.GetMatName();
		// If the path holds no Material, mat is null and the balls get null.
		Material mat = Resources.Load( matPath + matName, typeof( Material ) ) as Material;
		SetMaterial( ballTag, mat );
		SetMaterial( cloneTag, mat );
	}

	private void SetMaterial( string tag, Material mat ) {
		foreach( GameObject ball in GameObject.FindGameObjectsWithTag( tag ) ) {
			ball.renderer.material = mat;
		}
	}
}
