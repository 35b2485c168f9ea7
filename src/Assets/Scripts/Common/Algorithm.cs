/*
 * Random helpers drawing on UnityEngine.Random: a weighted index pick, and a Fisher–Yates shuffle
 * whose prefix serves to draw distinct numbers.
 */
using UnityEngine;

public static class Algorithm {

	// index chosen with probability weight[index] / sum of weights
	public static int GetRandom( int[] weight ) {
		int sum = 0;
		for( int i=0; i<weight.Length; i++ ) {
			sum += weight[i];
		}
		// The int Range excludes sum, so value is 0 to sum-1; weights {1, 3} give index 0 for
		// value 0 and index 1 for 1 to 3.
		int value = Random.Range( 0, sum );
		for( int i=0; i<weight.Length; i++ ) {
			if( value < weight[i] ) {
				return i;
			}
			value -= weight[i];
		}
		return weight.Length - 1;
	}

	// 0..num-1 in random order
	public static int[] GetShuffle( int num ) {
		int[] sequence = new int[num];
		for( int i=0; i<num; i++ ) {
			sequence[i] = i;
		}
		for( int i=num-1; i>0; i-- ) {
			Swap( ref sequence[i], ref sequence[Random.Range( 0, i+1 )] );
		}
		return sequence;
	}

	// count different numbers out of 0..num-1
	public static int[] GetShuffle( int count, int num ) {
		int[] sequence = GetShuffle( num );
		int[] result = new int[count];
		for( int i=0; i<count; i++ ) {
			result[i] = sequence[i];
		}
		return result;
	}

	public static void Swap<T>( ref T a, ref T b ) {
		T temp = a;
		a = b;
		b = temp;
	}
}
