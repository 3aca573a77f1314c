using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Runs the start as a child process with a command script and a data folder, and gives back
/// what it printed.
/// </summary>
public static class GameRun
{
	public static string NewDataFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	public static readonly string Assets = RepoAssets();

	static string RepoAssets([CallerFilePath] string pThisFile = "")
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(pThisFile)), "Assets");
	}

	public static string Start(string pScript, string pData, string pLang = "C", string pExtraArgs = "")
	{
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player.exe");
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" --data \"" + pData + "\" --assets \"" + Assets + "\" " + pExtraArgs);
		info.UseShellExecute = false;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.EnvironmentVariables["LANG"] = pLang;
		using (Process process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(pScript.Replace(";", "\n") + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}
	}
}
