/*
 * Subclasses supply GetLabel; UpdateLabel writes it into this object's UILabel.
 */
using UnityEngine;

public abstract class UIGetLabel : MonoBehaviour {

	protected abstract string GetLabel();

	public void UpdateLabel() {
		GetComponent<UILabel>().text = GetLabel();
	}
}
