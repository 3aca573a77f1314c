using UnityEngine;

/// <summary>
/// The example of the library sample components (written by the sample helper).
/// </summary>
public static class SampleLevel
{
	public static void Build()
	{
	}
}
