// Stand-in for the engine's SystemInfo (UnityEngine): a fixed device id and model.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return "0123456789abcdef0123456789abcdef"; }
		}

		public static string deviceModel
		{
			get { return "Generic Android phone"; }
		}
	}
}
