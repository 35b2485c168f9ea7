/*
 * Each T gets a static Instance set in Awake; OnDestroy clears it only while it still points here.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance {
		get;
		private set;
	}

	public virtual void Awake() {
		Instance = this as T;
	}

	public virtual void OnDestroy() {
		if( Instance == this ) {
			Instance = null;
		}
	}
}
