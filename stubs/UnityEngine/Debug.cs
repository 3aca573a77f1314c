// Stand-in for the engine's Debug (UnityEngine): log lines to standard output.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.Out.WriteLine(message ?? "Null");
		}

		public static void LogWarning(object message)
		{
			System.Console.Out.WriteLine("Warning: " + (message ?? "Null"));
		}

		public static void LogError(object message)
		{
			System.Console.Out.WriteLine("Error: " + (message ?? "Null"));
		}
	}
}
