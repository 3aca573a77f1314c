// Shared helper of the plugin stand-ins (stubs/Plugins): prints one line for what the device user would see.
using UnityEngine;

internal static class PluginLog {
	public static void Line(string pText) {
		Debug.Log((pText ?? string.Empty).Replace("\r", string.Empty).Replace("\n", "\\n"));
	}
}
