/*
 * While enabled, shifts every UIWidget under rootTrans by one offset so that the shallowest one
 * lands on baseDepth, after saving each original depth; disabling restores them. The widget list
 * and the offset are fixed at the first OnEnable.
 */
using UnityEngine;

public class UIWidgetDepth : MonoBehaviour {
	public int baseDepth = 16;
	private int increase = 50;

	public Transform rootTrans;
	private UIWidget[] widget;
	private int[] depth;
	private int length;

	private bool isInit;

	private void Init(){
		if (isInit) {
            return;
        }
        isInit = true;
		
		// 取得子層所有物件
		widget = rootTrans.GetComponentsInChildren<UIWidget> 	();
		
		// 設定陣列大小
		length = widget.Length;
		depth 	= new int[length];
		
		//取得子層最小的深度
		// 第一步
		{
			int tmpDepth;
			for (int i=0; i<length; i++) {
				tmpDepth = widget[i].depth;
				// increase also serves as the running minimum. For depths 7, 3 and 9 it ends at 3,
				// so with baseDepth 16 the shift is 13.
				if (i == 0 || tmpDepth < increase) {
					increase = tmpDepth;
				}
			}
		}
		
		// 算出增加深度
		// 基準深度減去,偵測到的最小深度
		increase = baseDepth - increase;
		
		Debuger.Log ("widget " + name + " depth increase: " + increase);
	}


	void OnEnable(){
		
		Init ();
		
		for (int i=0; i<length; i++) {
			depth[i] = widget[i].depth;
			widget[i].depth += increase;
		}
		
	}
	
	void OnDisable(){
		for (int i=0; i<length; i++) {
			widget[i].depth = depth[i];
		}
	}


}
