/*
 * Lets one finger drag the current map's guide image sideways, within bounds that widen as the
 * image is scaled up. Awake in the first instance records the position of mapGuide[0] as a shared
 * origin. Init picks the guide for UIMap.Current, caches half its sprite size and shows only that
 * guide. Update then moves it along x on each frame where the touch moves far enough; Init must
 * run first.
 */
using UnityEngine;

public class UITableGuide : MonoBehaviour {
	// 指導圖訊(檯面圖片)
	// 指靜圖片在Screen偏移  		-->偵測啟始的滑動位置
	// 圖片在球檯的偏移量	=>e.g. touch.deltaPosition * targeScale
	// 最大位置座標
	// 最小位置座標
	public Transform[] mapGuide;	// 地圖指導
	// 目前檯面
	private Transform mTransform;	// 呼叫Init的時候才去設定
	private UISprite mSprite;		// 目前地圖指導
	private Vector2 mDimension;		// 圖片長寬値

	/// <summary>
	/// Because it is static, only the first instance's Awake records the origin, and every later
	/// instance reuses it.
	/// </summary>
	private static bool isFirst = true;		////////確認原點 檯面 的原始長度
	private static Vector3 originLocalPosition;	// 影像的原始位置在檯面的偏移量 全檯面長度/2		雖不會自動移動就是了
	/// <summary>
	/// This threshold is squared, so a per-frame move has to exceed about 2.24 pixels (the square
	/// root of 5) before it counts as a drag.
	/// </summary>
	private float sqrMinDeltaDistance = 5f;
	private float targetScale = 1f;
	private float originScale = 1f;

	private Vector3 targetLocalPosition;	// 拖曳位移後的位置
	private Vector2 deltaPosition;			// 移動量 在螢幕上的比例
	private Vector3 distance;				// 拖曳的距離;
	private Vector2 maxPosition;			// 最大可拖曳高度
	
	private Vector2 minPosition;			// 最小可拖曳高度
	//// 初始化 MAP鎖定座標 初始靜軸長度
	//檯面的長度是固定的 原點 因為之後會移動
	private void Awake()
	{
		if (isFirst) {
			isFirst = false;
			originLocalPosition = new Vector2 (mapGuide [0].localPosition.x, mapGuide [0].localPosition.y);
		}
	}

	//// 初始化UITabGuide
	public void Init() {
		Debuger.Log ("current map: " + UIMap.Current);
		////// 與UIMap的current連動
		mTransform = mapGuide [UIMap.Current];
		mSprite = mTransform.GetComponent<UISprite> ();
		mDimension = new Vector2(mSprite.width, mSprite.height);
		
		mDimension /= 2;
		
		for (int i=0; i<mapGuide.Length; i++) {
			if (i != UIMap.Current) {
				NGUITools.SetActive(mapGuide[i].gameObject,false);
			} else {
				NGUITools.SetActive(mapGuide[i].gameObject,true);
			}
			
		}
	}

	// 滑檯面
	// 1.確認目前的檯面狀態
	// 2.確認touch要移動的量
	// 3.確認最大座標 (currentLocalPosition,  原始進入點localPosition)實際的檯面不知道被移動到那邊去了 所以只能用當下的檯面座標來讀取
	void Update () {
		if (Input.touchCount == 1) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				deltaPosition = Input.GetTouch(0).deltaPosition;
				
				distance = deltaPosition * targetScale;
				Debuger.Log("touchCount = 1, distance: " + distance);
				Debuger.Log("touchCount = 1, sqrMinDeltaDistance: " + distance.sqrMagnitude);
				
				// 超過最小距離才開始拖曳
				if (distance.sqrMagnitude > sqrMinDeltaDistance) {
					// 重設最大與最小拖曳極限
					// 畫布檯面長度/2 += 目前檯面offset + 原點
					float x = (mTransform.localScale.x - originScale) * mDimension.x + originLocalPosition.x;
					// The bounds are symmetric about zero. With scale 1.5, sprite width 400 (half
					// 200) and origin x 0, x = 0.5 × 200 = 100, so the range is −100 to 100. At
					// scale 1 with origin 0 the range is empty and the guide stays put.
					if (x > 0) {
						maxPosition.x = x;
						minPosition.x = -x;
					} else {
						maxPosition.x = -x;
						minPosition.x = x;
					}
					
					targetLocalPosition = mTransform.localPosition;
					targetLocalPosition.x = Mathf.Clamp(targetLocalPosition.x + distance.x, minPosition.x, maxPosition.x);
					mTransform.localPosition = targetLocalPosition;
					
					Debuger.Log("touchCount = 1, current position: " + mTransform.localPosition);
				}
			}
		}
	}
}
