using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootShowsTheMenuAndItsButtonsOpenScreensBehindTheLeaves()
	{
		using (Game g = new Game())
		{
			string o = g.Run("show TrackP\nwait 5\nshow TrackP\ntap engine1\nwait 2.5\nshow Maincanvas\ntap LetterSelection/btnClose\nwait 2.5\nshow MainScreen");
			float[] track = Regex.Matches(o, @"TrackP \((-?[\d.]+),").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Assert.True(track[1] > track[0]);
			Assert.Single(Regex.Matches(o, "movie title-intro.mp4"));
			Assert.Contains("sound SoundObj play BGMusic", o);
			Assert.Matches("LionEngine trigger (chain_pull|hand_wave)", o);
			Assert.Contains("Leaves oneshot leaves_close", o);
			Assert.Contains("    LetterSelection", o);
			Assert.DoesNotContain("    Leaves", o.Substring(0, o.IndexOf("> tap LetterSelection")));
			Assert.Contains("  MainScreen", o.Substring(o.LastIndexOf("> show")));
		}
	}

	[Fact]
	public void BackKeyClosesTheTopScreenAndLosingFocusMutes()
	{
		using (Game g = new Game())
		{
			string o = g.Run("tap btnSettings\nwait 0.5\nback\nwait 0.5\nshow Maincanvas\npause\nresume");
			Assert.DoesNotContain("GrownUPScreen", o.Substring(o.IndexOf("> show")));
			Assert.Contains("    MainScreen", o);
			Assert.Contains("volume 0", o);
			Assert.Contains("volume 1", o);
		}
	}
}
