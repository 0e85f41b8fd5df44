/*
 * Traces letters by sending touch strokes built from straight lines, checking progress markers,
 * cheer sounds, the report saved to GameData.xml, and how prefs such as IsAllowStopBtwn change
 * what a lift does.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class TracingTests
{
	const string OpenA = "tap engine1\nwait 3\ntap LetterContainer/btnA\nwait 3\n";

	/// <summary>One finger from (x0, y0) to (x1, y1) in world units, a point every 0.4 or less.</summary>
	static string Line(float x0, float y0, float x1, float y1)
	{
		// n = ceil(length / 0.4): from (0, 2.5) to (-2, -2.5) the length is about 5.39, so n = 14
		// and fifteen points are sent.
		int n = (int)System.Math.Ceiling(System.Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0)) / 0.4);
		// The invariant culture keeps the decimal point as "."; "0.###" prints at most three
		// decimals and drops trailing zeros.
		return "touch" + string.Concat(Enumerable.Range(0, n + 1).Select(k => string.Format(CultureInfo.InvariantCulture, " {0:0.###},{1:0.###}", x0 + (x1 - x0) * k / n, y0 + (y1 - y0) * k / n))) + "\nwait 0.5\n";
	}

	/// <summary>
	/// A swipe leftwards from the top-right corner at y 4.69, used to close the tracing screen.
	/// </summary>
	const string SwipeClose = "touch 8.75,4.69 8,4.69 7,4.69 6,4.69\nwait 2\n";

	[Fact]
	public void UpperCaseAIsTracedToTheEndThenNextAndTheCloseSwipe()
	{
		using (Game g = new Game())
		{
			// Upper-case A takes three strokes, left leg, right leg and crossbar; Next then opens
			// B, whose first stroke starts at (-1.5, 2.5).
			string o = g.Run(OpenA + Line(0, 2.5f, -2, -2.5f) + "show GamePlay/LineP_2\n" + Line(0, 2.5f, 2, -2.5f) + Line(-1.2f, -0.5f, 1.2f, -0.5f)
				+ "wait 4\ntap GamePlayUI/panel_Next/btnNext\nwait 5\n" + Line(-1.5f, 2.5f, -1.5f, 0) + "wait 1.5\nshow GamePlay/Hand\n" + SwipeClose + "show LetterSelection/LetterContainer/btnB");
			Assert.Contains("  LineP_2", o);
			Assert.Contains("oneshot fantastic", o);
			Assert.Contains("LetterName=\"A\"", File.ReadAllText(Path.Combine(g.DataPath, "GameData.xml")));
			Assert.Contains("GamePlay oneshot B", o);
			Assert.Contains("  Hand (-1.5, ", o);
			Assert.Contains("btnB (-4.7, 2.8, 0.0) text=\"B\"", o);
			Assert.DoesNotContain("exception", o);
		}
	}

	[Fact]
	public void LowerCaseVIsTracedToTheEndInTwoStrokesSplitAtItsPoint()
	{
		using (Game g = new Game())
		{
			string o = g.Run("tap engine2\nwait 3\ntap LetterContainer/btnV\nwait 3\n" + Line(-1.2f, 1.25f, 0, -1.25f) + Line(0, -1.25f, 1.2f, 1.25f) + "wait 3\n");
			Assert.Contains("oneshot fantastic", o);
			Assert.Contains("LetterName=\"v\"", File.ReadAllText(Path.Combine(g.DataPath, "GameData.xml")));
		}
	}

	[Fact]
	public void AJumpOrAnEarlyLiftResetsTheStrokeAndARetryFromItsStartCompletesIt()
	{
		using (Game g = new Game())
		{
			// The first touch jumps from (-0.2, 2) to (-1.4, -1), and the second stroke is lifted
			// at (1, 0). After each, the stroke's first dot shows back at (0, 2.5), and a full
			// retry follows.
			string o = g.Run(OpenA + "touch 0,2.5 -0.2,2 -1.4,-1 -1.6,-1.5\nwait 1.5\nshow GamePlay/LineP_1/d_1_0\n" + Line(0, 2.5f, -2, -2.5f)
				+ Line(0, 2.5f, 1, 0) + "wait 1.5\nshow GamePlay/LineP_2/d_2_0\n" + Line(0, 2.5f, 2, -2.5f));
			Assert.Contains("  d_1_0 (0.0, 2.5, 0.0)", o);
			Assert.Contains("  d_2_0 (0.0, 2.5, 0.0)", o);
			// Splitting on half_cheer and subtracting one counts its occurrences, here one per
			// completed stroke.
			Assert.Equal(2, o.Split("half_cheer").Length - 1);
		}
	}

	[Fact]
	public void WithStopBetweenStrokesALiftKeepsTheProgressAndATouchAfterTheLastStrokeIsIgnored()
	{
		using (Game g = new Game())
		{
			Directory.CreateDirectory(g.DataPath);
			File.WriteAllText(Path.Combine(g.DataPath, "prefs.txt"), "IsAllowStopBtwn\tTrue\n");
			// The first stroke lifts at (-1, 0) and resumes near (-1.3, -0.75); once the letter is
			// finished, the final touch must have no effect.
			string o = g.Run(OpenA + Line(0, 2.5f, -1, 0) + Line(-1.3f, -0.75f, -2, -2.5f) + "show GamePlay/LineP_2\n"
				+ Line(0, 2.5f, 2, -2.5f) + Line(-1.2f, -0.5f, 1.2f, -0.5f) + "wait 1\n" + Line(0, 2.5f, -1, 0));
			Assert.Contains("half_cheer", o);
			Assert.Contains("  LineP_2", o);
			Assert.Contains("oneshot fantastic", o);
			Assert.DoesNotContain("exception", o);
		}
	}
}
