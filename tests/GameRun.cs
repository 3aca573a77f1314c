using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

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

	/// <summary>
	/// With pWhileRunning, the run stays open after the script's last command while pWhileRunning
	/// runs; then the input ends.
	/// </summary>
	public static string Start(string pScript, string pData, string pLang = "C", string pExtraArgs = "", Action pWhileRunning = null)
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
			string output = "";
			if (pWhileRunning != null)
			{
				// The start echoes the next command only once the last one is done.
				process.StandardInput.Write("wait 0\n");
				process.StandardInput.Flush();
				string line;
				while ((line = process.StandardOutput.ReadLine()) != null && line != "> wait 0")
				{
					output += line + "\n";
				}
				pWhileRunning();
			}
			process.StandardInput.Close();
			output += process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}
	}

	/// <summary>Each line must come, in order, after the one before it.</summary>
	public static void InOrder(string pOutput, params string[] pLines)
	{
		int at = 0;
		foreach (string line in pLines)
		{
			int found = pOutput.IndexOf(line, at, StringComparison.Ordinal);
			Assert.True(found >= 0, "missing, or out of order: " + line + "\n" + pOutput);
			at = found + line.Length;
		}
	}

	/// <summary>The output from that command on.</summary>
	public static string After(string pOutput, string pCommand)
	{
		int at = pOutput.IndexOf("> " + pCommand + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, "no command " + pCommand + " in:\n" + pOutput);
		return pOutput.Substring(at);
	}

	/// <summary>The output of that command, up to the next command given.</summary>
	public static string Between(string pOutput, string pCommand, string pNextCommand)
	{
		string rest = After(pOutput, pCommand);
		int end = rest.IndexOf("> " + pNextCommand + "\n", 1, StringComparison.Ordinal);
		return end < 0 ? rest : rest.Substring(0, end);
	}
}
