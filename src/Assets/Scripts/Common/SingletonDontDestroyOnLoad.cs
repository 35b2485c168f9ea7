/*
 * The first instance of T survives scene loads; Awake destroys the object of any later one, and
 * OnDestroy clears Instance only for the first.
 */
using UnityEngine;

public abstract class SingletonDontDestroyOnLoad<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance {
		get;
		private set;
	}

	public virtual void Awake() {
		if( Instance != null && Instance != this ) {
			Destroy( gameObject );
			return;
		}
		Instance = this as T;
		DontDestroyOnLoad( gameObject );
	}

	public virtual void OnDestroy() {
		if( Instance == this ) {
			Instance = null;
		}
	}
}
