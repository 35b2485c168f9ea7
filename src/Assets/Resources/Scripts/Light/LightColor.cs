/*
 * A Flicker drawn by swapping its renderer's material colour between the starting colour and a
 * grey of dimValue out of 255 (150 by default), keeping the original alpha.
 */
using UnityEngine;

public class LightColor : Flicker {

	private Renderer lightRenderer;
	private Color dimColor;
	private Color brightColor;
	public float dimValue = 150;

	void Awake() {
		lightRenderer = renderer;
		brightColor    = lightRenderer.material.color;
		dimValue 	 /= 255;
		dimColor       = new Color(dimValue,dimValue,dimValue,brightColor.a);
	}

	protected override void EnableLight( bool state ) {
		if( state ) {
			lightRenderer.material.color = brightColor;
		}
		else{
			lightRenderer.material.color = dimColor;
		}
	}

}
