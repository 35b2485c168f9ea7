/*
 * Spins the target at a rate following sin of the oscillation time, defaulting to 1000 degrees per
 * second about Y.
 */
using UnityEngine;

public class UIRotation : Oscillation
{
	protected override void Init()
	{
		base.Init();
		if (amplitude.sqrMagnitude < 0.000001f)
		{
			amplitude = new Vector3(0f, 1000f, 0f);
		}
	}

	protected override void Move()
	{
		offset = Mathf.Sin(CountTime);
		target.Rotate(amplitude * Time.deltaTime * offset);
	}

	private void Update()
	{
		MoveNow();
	}
}
