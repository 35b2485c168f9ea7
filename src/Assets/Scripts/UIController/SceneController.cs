/*
 * Shows the animation RandomAnim picked; half a second later loads Map plus GameData.nextScene in
 * the Loading state, otherwise Main.
 */
using UnityEngine;
using System.Collections;

public class SceneController : MonoBehaviour {

	private const string mapScene = "Map";
	private const string mainScene = "Main";
	private const float loadingTime = 0.5f;

	private static float animRandom;

	public GameObject[] anims;

	// picks the animation the next "Loading" scene shows
	public static void RandomAnim() {
		animRandom = Random.value;
	}

	void Start() {
		// Random.value can be 1, so Min keeps the index in range: with 3 anims, 1 gives 2 and 0.5
		// gives 1.
		int current = Mathf.Min( (int)(animRandom * anims.Length), anims.Length - 1 );
		for( int i=0; i<anims.Length; i++ ) {
			anims[i].SetActive( i == current );
		}
		StartCoroutine( Load() );
	}

	IEnumerator Load() {
		yield return new WaitForSeconds( loadingTime );
		if( GameController.CurState == GameState.Loading ) {
			Application.LoadLevel( mapScene + GameData.nextScene );
		}
		else {
			Application.LoadLevel( mainScene );
		}
	}
}
