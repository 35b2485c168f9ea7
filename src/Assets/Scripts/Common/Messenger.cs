/*
 * Routes named events through one static table: AddListener appends a delegate under the name, and
 * Broadcast casts each listener to the callback with its own argument types and calls it, so a
 * listener added with other types throws InvalidCastException.
 */
using System;
using System.Collections.Generic;

public static class Messenger {

	private static Dictionary<string, List<Delegate>> eventTable = new Dictionary<string, List<Delegate>>();

	public static void AddListener( string eventType, Callback handler ) {
		Add( eventType, handler );
	}

	public static void AddListener<T>( string eventType, Callback<T> handler ) {
		Add( eventType, handler );
	}

	public static void AddListener<T, U>( string eventType, Callback<T, U> handler ) {
		Add( eventType, handler );
	}

	public static void Broadcast( string eventType ) {
		foreach( Delegate d in GetListeners( eventType ) ) {
			((Callback)d)();
		}
	}

	public static void Broadcast<T>( string eventType, T arg1 ) {
		foreach( Delegate d in GetListeners( eventType ) ) {
			((Callback<T>)d)( arg1 );
		}
	}

	public static void Broadcast<T, U>( string eventType, T arg1, U arg2 ) {
		foreach( Delegate d in GetListeners( eventType ) ) {
			((Callback<T, U>)d)( arg1, arg2 );
		}
	}

	private static void Add( string eventType, Delegate handler ) {
		if( !eventTable.ContainsKey( eventType ) ) {
			eventTable[eventType] = new List<Delegate>();
		}
		eventTable[eventType].Add( handler );
	}

	// listeners whose object is gone (a new scene was loaded) are forgotten
	private static Delegate[] GetListeners( string eventType ) {
		List<Delegate> listeners;
		if( !eventTable.TryGetValue( eventType, out listeners ) ) {
			return new Delegate[0];
		}
		// A delegate whose target Unity object was destroyed compares equal to null and is dropped
		// here, before each broadcast.
		listeners.RemoveAll( d => d.Target is UnityEngine.Object && (UnityEngine.Object)d.Target == null );
		// Broadcast loops over a copy, so listeners added during the calls wait for the next
		// broadcast.
		return listeners.ToArray();
	}
}
