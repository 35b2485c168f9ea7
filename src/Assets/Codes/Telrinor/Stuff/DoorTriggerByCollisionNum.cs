/*
 * Counts hits on a solid collider. Each of the first maxNum hits lights the next effect and scores
 * point. The next hit runs the doors, scores score, shows the message and makes the collider a
 * trigger so bodies pass through. Reset, called on a loss or during the ready phase, clears the
 * count, makes the collider solid again and turns the effects off.
 */
using UnityEngine;

public class DoorTriggerByCollisionNum : MonoBehaviour
{
	private const string msg="DOOR OPEN";
	public Effect[] effect;
	public DoorController[] door;
	public float delayTime;
	public bool isClose;
	
	private Collider mCollider;
	
	private int num;
	public int Num{
		set{
			num=value;
		}
	}
	private int point=2000;
	
	private int score=10000;
	
	private int maxNum=3;
	
	void Start(){
		mCollider=collider;
		mCollider.isTrigger=false;
	}
	
	void OnCollisionEnter(Collision other){
		//warehouse with lots of boxs
		if(num<maxNum){
			effect[num].LightOn();
			num++;
			GameController.AddScore(point);
		}else{
			DoorControl();
			GameController.AddScore(score);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
			mCollider.isTrigger=true;
			Debuger.Log("warehouse is Trigger ===");
			//warehouse everything done
		}
	}
	
	void Update(){
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	private void DoorControl(){
		Singleton<SoundManager>.Instance.Play(Sound.DOOR);
		if (isClose) {
			StartCoroutine (DelayAction.Do (delayTime, () => {
				Singleton<SoundManager>.Instance.Play(Sound.DOOR);
				foreach(DoorController d in door){
				  d.Close ();
				}
				
			}));
		} else {
			StartCoroutine (DelayAction.Do (delayTime, () => {
				Singleton<SoundManager>.Instance.Play(Sound.DOOR);
				foreach(DoorController d in door){
				  d.Open ();
				}
			}));
		}
	}
	
	private void Reset(){
		// The num>0 guard means the per-frame call during a loss or the ready phase does its work
		// only once.
		if(num>0){
			num=0;
			mCollider.isTrigger=false;
			foreach(Effect e in effect){
				e.LightOff();
			}
		}
	}
	
}
