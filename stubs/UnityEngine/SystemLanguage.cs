// Stand-in for the engine's SystemLanguage (UnityEngine): the device language.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		Korean = 23,
		Unknown = 42,
	}
}
