using UnityEngine;

/// <summary>
/// A model pack's asset for one dress item: the model and the names of the character's bones it
/// binds to, in the order of its renderer's bone weights.
/// </summary>
public class DressModelHolder : ScriptableObject
{
	public GameObject model = null;
	public string[] boneNames = null;
}
