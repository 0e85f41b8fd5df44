/*
 * Opens single settings options through the grown-up gate and checks what they store for later
 * Runs of the same Game: Teach mode letter picks, report card rows from GameData.xml, player
 * toggles, and hide toggles that change which train engine appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TeachReportTests
{
	const string Teach = "TeachMode/TeachMode-Root/", Hide = "HideSettingScreen/HideSetting-Root/", Player = "PlayerSetting/PlayerSetting-Root/";
	/// <summary>A new game (offline, so no rate prompt) and the commands that pass the grown-up gate into settings and tap option n.</summary>
	static string Option(Game g, int n)
	{
		g.Online = false;
		// n picks the numbered child of the options panel; the returned script is reused unchanged
		// across several Runs.
		return g.OpenSettings() + "tap SettingScreen/SettingScreenBoard/OptionsPanel/" + n + "\nwait 0.5\n";
	}

	[Fact]
	public void TeachModePicksAreSavedAndStartOffersOnlyThem()
	{
		using (Game g = new Game())
		{
			string open = Option(g, 5);
			// The on/off button turns the mode off and on again, around the picked letters' markers.
			string picked = g.Run(open + "tap " + Teach + "Header/ModeToggle\ntap " + Teach + "scrollView/LetterContainer/btnB\ntap " + Teach + "scrollView/LetterContainer/btnD\n"
				+ "tap " + Teach + "Header/btnOnOff\ntap " + Teach + "Header/btnOnOff\ntap " + Teach + "close\nwait 0.5");
			Assert.DoesNotContain("exception", picked);
			// After the picks, starting teach mode must list only the picked letters, B and D, in
			// letter selection.
			string o = g.Run("tap btnTeach\nwait 0.5\nshow TeachMode\ntap " + Teach + "btnstart\nwait 2.5\nshow LetterSelection");
			Assert.Matches("btnB .*\n +Selected", o);
			Assert.Contains("ModeToggle (-4.7, 4.5, 0.0) sprite=mode-toggle isOn=True", o);
			string letters = o.Substring(o.LastIndexOf("> show"));
			Assert.Contains("btnB", letters);
			Assert.Contains("btnD", letters);
			Assert.DoesNotContain("btnA", letters);
		}
	}

	[Fact]
	public void ReportCardShowsTheLastEntriesOrTheEmptyText()
	{
		using (Game g = new Game())
		{
			string open = Option(g, 7);
			Assert.Contains("txtNo (0.0, -0.5, 0.0) text=\"No reports yet\"", g.Run(open + "show ReportCard"));
			// Twenty-one rows, A to U; the day cycles 01 to 09 through i % 9 + 1, and even i is
			// Tracing. B (i=1) is "02 March", Learning; U (i=20) is Tracing.
			string rows = string.Concat(Enumerable.Range(0, 21).Select(i => "<Report LetterName=\"" + (char)('A' + i) + "\" TimeOfDo=\"0" + (i % 9 + 1) + " March 2024 10:00:00 AM\" GameMode=\"" + (i % 2 == 0 ? "Tracing" : "Learning") + "\" />"));
			File.WriteAllText(Path.Combine(g.DataPath, "GameData.xml"), "<GameData>" + rows + "</GameData>");
			string o = g.Run(open + "show ReportCard");
			// Twenty of the twenty-one rows appear, and row A is the one left out.
			Assert.Equal(20, Regex.Matches(o, "ContentChild").Count);
			Assert.DoesNotContain("text=\"A\"", o);
			// The date is rewritten as "02 March, 2024" with the time on its own line, and
			// Learning takes the reddish colour.
			Assert.Matches("text=\"02 March, 2024\n10:00:00 AM\"\n.*text=\"B\"\n.*text=\"Learning\" color=RGBA\\(0.90, 0.08, 0.00", o);
			Assert.Matches("text=\"U\"\n.*text=\"Tracing\" color=RGBA\\(0.09, 0.33, 0.87", o);
			Assert.DoesNotContain("txtNo", o);
		}
	}

	[Fact]
	public void PlayerSettingsAreSavedAndReadBack()
	{
		using (Game g = new Game())
		{
			string open = Option(g, 9);
			g.Run(open + "tap " + Player + "allowStop\ntap " + Player + "showLetter\ntap " + Player + "close");
			// A fresh Run opening the same option shows the toggles as saved by the previous Run.
			string o = g.Run(open + "show PlayerSetting");
			Assert.Contains("allowStop (3.9, 1.2, 0.0) sprite=toggle isOn=True", o);
			Assert.Contains("showLetter (3.9, -0.9, 0.0) sprite=toggle isOn=False", o);
		}
	}

	[Fact]
	public void HideSettingsKeepTheLastModeAndTheTrainFollows()
	{
		using (Game g = new Game())
		{
			string open = Option(g, 10);
			// All four toggles are tapped, then settings close; only engine3 should be left on the
			// main screen train.
			string o = g.Run(open + "tap " + Hide + "ABCToggle\ntap " + Hide + "abcToggle\ntap " + Hide + "MatchToggle\ntap " + Hide + "LearnToggle\ntap " + Hide + "close\nwait 0.5\ntap SettingScreen/btnClose\nwait 3\nshow MainScreen/Train-Root/Train");
			Assert.Contains("engine3 (0.3, -1.9, 0.0) sprite=engine3", o);
			Assert.DoesNotContain("engine1", o.Substring(o.LastIndexOf("> show")));
			o = g.Run(open + "show HideSettingScreen");
			// ABC and Match read off and Learn on, so only the last mode tapped stays on.
			Assert.Contains("ABCToggle (3.1, 2.8, 0.0) sprite=toggle isOn=False", o);
			Assert.Contains("LearnToggle (3.1, -0.9, 0.0) sprite=toggle isOn=True", o);
			Assert.Contains("MatchToggle (3.1, -2.8, 0.0) sprite=toggle isOn=False", o);
		}
	}
}
