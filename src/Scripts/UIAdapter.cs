/*
 * Once per instance, initializes UIScreen and widens the attached widget to the standard width
 * times the screen scale, rounded up, so 719.2 becomes 720.
 */
using UnityEngine;

public class UIAdapter : MonoBehaviour {

	private bool isInit;
	private UIWidget widget;

	void Awake () {
		Init();
	}
	

	private void Init(){
		if(isInit){
			return;
		}
		isInit=true;
		UIScreen.Init();
		widget=GetComponent<UIWidget>();
		if(widget){
			widget.width=Mathf.CeilToInt(UIScreen.Scale*UIScreen.STANDARD_SCREEN_WIDTH);
		}
	}
}
