/*
 * A standalone light that starts bright and swaps its renderer's material colour between the
 * original colour and a grey of dimValue out of 255. Unlike LightColor, it has no flicker or
 * timer, and only LightOn and LightOff change it.
 */
using UnityEngine;

public class SaverColor : MonoBehaviour {

	private Renderer lightRenderer;
	private Color dimColor;
	private Color brightColor;
	private bool isBright = true;
	public bool IsBright {
		get {
			return isBright;
		}
	}
	public float dimValue = 150;

	void Awake() {
		lightRenderer = renderer;
		brightColor    = lightRenderer.material.color;
		dimValue 	 /= 255;
		dimColor       = new Color(dimValue,dimValue,dimValue,brightColor.a);
	}
	
	public void LightOn() {
		if( !isBright ) {
			lightRenderer.material.color = brightColor;
			isBright = true;
		}
	}
	
	public void LightOff() {
		if( isBright ) {
			lightRenderer.material.color = dimColor;
			isBright = false;
		}
	}
}
