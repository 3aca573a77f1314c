// Stand-in for the engine's KeyCode (UnityEngine): the keys the scripts read (Escape is the device's back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}
}
