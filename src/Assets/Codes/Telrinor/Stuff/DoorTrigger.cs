/*
 * Opens or closes the linked door when a body enters this trigger, after delayTime, with optional
 * sound, score and message. isUp acts only on upward bodies, isDown only on downward ones, and
 * with neither set every entry acts. With isCounting, the door moves only when count is back at 0,
 * and Update clears count on a loss or during the ready phase.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
	public DoorController door;
	
	public bool isUp;
	public bool isDown;
	public bool isClose;
	public float delayTime;
	public bool isShowMsg;
	public string msg;
	public int point;
	public bool isCounting;
	
	public bool isSoundPlay=true;
	
	private int count;
		
	void Update ()
	{
		if (GameController.CurState == GameState.Lost||Singleton<ReadyGo>.Instance.IsReady) {
		    if(isCounting&&count!=0){
				count=0;
			}
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		// The entering body's vertical velocity gives the direction, so y of 0 or more counts as
		// upward.
		DoorHandle (other.rigidbody.velocity.y);
	}
	
	protected void DoorHandle(float direction){
		if (isUp) {
			if (direction >= 0) {
				// Worked example: two downward entries raise count to 2. The first upward entry
				// lowers it to 1 and the door stays put; the second lowers it to 0 and the door
				// acts.
				if(isCounting){
					count--;
				}
				DoorControl ();
			}
			else{
				if(isCounting){
					count++;
				}
			}
		} else if (isDown) {
			if (direction < 0) {
				DoorControl ();
			} 
		} else {
			DoorControl ();
		}
	}
	
	private void DoorControl(){
		if(isSoundPlay){
		    Singleton<SoundManager>.Instance.Play(Sound.DOOR);
		}
		// count is read when the delay ends, not at entry, so entries during the delay still
		// change the outcome.
		if (isClose) {
			StartCoroutine (DelayAction.Do (delayTime, () => {
				if(!isCounting){
				    door.Close ();
				}else if(count==0){
					door.Close();
				}
				if(audio!=null&&SceneData.GetSound ()){
				    audio.Play();
				  }
			}));
		} else {
			StartCoroutine (DelayAction.Do (delayTime, () => {
				if(point>0){
					GameController.AddScore(point);
				}
				if(!isCounting){
				    door.Open ();
				}else if(count==0){
				       door.Open();
				}
				if(isShowMsg){
				    Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
				}
				if(audio!=null&&SceneData.GetSound ()){
				    audio.Play();
				  }
			}));
		}
	}
	
}
