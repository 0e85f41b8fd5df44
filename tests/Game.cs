using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the start as a player would: a fresh process with its own save folder, typed commands in,
/// printed lines out. A second Run on the same Game is a restart with the same saved data.
/// </summary>
public sealed class Game : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public string Screen = "1280x720", Apps = "";
	public bool Online = true;
	public int Seed = 1;

	public string Run(string commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		info.Environment["GAME_DATA"] = DataPath;
		info.Environment["GAME_SEED"] = Seed.ToString();
		info.Environment["GAME_SCREEN"] = Screen;
		info.Environment["GAME_ONLINE"] = Online ? "1" : "0";
		info.Environment["GAME_APPS"] = Apps;
		using (Process p = Process.Start(info))
		{
			p.StandardInput.WriteLine(commands.Replace("\r", ""));
			p.StandardInput.WriteLine("quit");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	static readonly string[] Words = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

	/// <summary>Reads the grown-up gate's spelt code in a run of its own; the same seed gives the same code next time.</summary>
	public string GateCode()
	{
		string spelt = Regex.Match(Run("tap btnSettings\nwait 1\nshow GrownUPScreen/Container/txt_Number"), "txt_Number .* text=\"(.*)\"").Groups[1].Value;
		return string.Concat(spelt.Split(", ").Select(w => Array.IndexOf(Words, w)));
	}

	public static string Type(string digits) { return string.Concat(digits.Select(d => "tap GrownUPScreen/Container/Btn" + d + "\n")); }

	/// <summary>The commands that pass the gate into settings.</summary>
	public string OpenSettings() { return "tap btnSettings\nwait 1\n" + Type(GateCode()) + "wait 1\n"; }

	public void Dispose()
	{
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
	}
}
