/*
 * Drives the game in separate processes through Game and checks the printed output of the
 * find-the-letter and match-the-letters activities. Find and Match each open their activity by
 * tapping an engine, and Close drags the screen then shows Maincanvas, so each test can check that
 * MainScreen follows the last show. The find test runs twice: the first run reads the title letter
 * and the four balloon letters, and a fresh Game then taps a wrong balloon before the right one.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class FindMatchTests
{
	const string Find = "wait 1\ntap engine3\nwait 4\n", F = "Maincanvas/FindLetter";
	const string Match = "wait 1\ntap engine4\nwait 4\n", M = "Maincanvas/MatchLetter";
	const string Close = "touch 8.75,4.69 8,4.69 7,4.69 6,4.69\nwait 3\nshow Maincanvas\n";

	/// <summary>
	/// Escaping makes the text match literally, so characters such as dots or parentheses in s are
	/// counted as written.
	/// </summary>
	static int Count(string o, string s) { return Regex.Matches(o, Regex.Escape(s)).Count; }

	[Fact]
	public void FindTheLetterWrongThenRightThenNextRoundAndClose()
	{
		string shown;
		using (Game a = new Game()) shown = a.Run(Find + "show " + F);
		string title = Regex.Match(shown, "txt_letter .* text=\"(.)\"").Groups[1].Value;
		string[] letters = Enumerable.Range(1, 4).Select(i => Regex.Match(shown, "Letter_" + i + " .* text=\"(.)\"").Groups[1].Value).ToArray();
		Assert.Equal(4, letters.Distinct().Count());
		// right is the 1-based balloon holding the title letter; wrong is the next one round, so 2
		// gives 3 and 4 gives 1, never equal to right.
		int right = System.Array.IndexOf(letters, title) + 1, wrong = right % 4 + 1;
		// IndexOf gives -1 when no balloon shows the title letter, which makes right 0 and fails
		// here.
		Assert.True(right > 0);
		using (Game g = new Game())
		{
			string o = g.Run(Find + "tap " + F + "/balloon" + wrong + "\nwait 2\ntap " + F + "/balloon" + right + "\nwait 8\nshow " + F
				+ "\ntap " + F + "/panel_Next/btnFindNext\nwait 8\n" + Close);
			Assert.Contains("FindLetter oneshot " + title, o);
			Assert.Contains("oneshot try\n  animator Lion trigger telling_no", o);
			Assert.Contains("oneshot match", o);
			Assert.Equal(3, Count(o, "oneshot balloon_air"));
			Assert.Matches("txtletter .* text=\"" + title + "\"", o);
			Assert.Matches("oneshot " + title + "_[01]", o);
			Assert.Contains("GameMode=\"Learning\"", File.ReadAllText(Path.Combine(g.DataPath, "GameData.xml")));
			Assert.Contains("trigger sket", o);
			Assert.Equal(2, Count(o, "oneshot find_the_letter"));
			Assert.Contains("    MainScreen", o.Substring(o.LastIndexOf("> show")));
			Assert.DoesNotContain("exception", o);
		}
	}

	[Fact]
	public void MatchLettersThreeMatchesFinishTheRoundThenNextRoundAndClose()
	{
		// The lower row's order is not seeded, so a drag between two upper-case letters makes sure one partner is wrong.
		string drags = "drag " + M + "/LetterU_1 " + M + "/LetterU_2\nwait 0.5\n" + string.Concat(from u in "123" from l in "123" select "drag " + M + "/LetterU_" + u + " " + M + "/LetterL_" + l + "\nwait 0.5\n");
		using (Game g = new Game())
		{
			string o = g.Run(Match + "show " + M + "/LetterU_1\n" + drags + "wait 3\nshow " + M + "/panel_Next\ntap " + M + "/panel_Next/btnFindNext\nwait 6\n" + Close);
			Assert.Contains("LineNew(Clone)", o);
			Assert.Equal(3, Count(o, "oneshot balloon_pop"));
			Assert.Contains("LionModel trigger telling_no", o);
			Assert.Contains("oneshot task_complete", o);
			Assert.Contains("btnFindNext (-1.6, -4.8", o);
			Assert.Contains("trigger sket", o);
			Assert.Equal(2, Count(o, "oneshot match_the_letters"));
			Assert.Contains("    MainScreen", o.Substring(o.LastIndexOf("> show")));
			Assert.DoesNotContain("exception", o);
		}
	}

	[Fact]
	public void MatchDragToNowhereSpringsBackWithoutAMatchOrANo()
	{
		using (Game g = new Game())
		{
			// The touch starts at a point and ends away from every letter, so no line or match may
			// follow.
			string o = g.Run(Match + "touch -2.2,2.5 -1,1 0,0\nwait 2\nshow " + M + "/LetterU_1");
			Assert.Contains("oneshot balloon_release", o);
			Assert.DoesNotContain("balloon_pop", o);
			Assert.DoesNotContain("telling_no", o);
			Assert.DoesNotContain("Line(Clone)", o);
			Assert.Matches("Balloon \\S+ \\S+ \\S+ sprite=\\d\n", o);
		}
	}
}
