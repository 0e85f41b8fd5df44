/*
 * Drives a Game through text command scripts (show, tap, wait, back, touch, pause, resume) and
 * checks its printed log. The first test covers the boot intro and the letter screen that opens
 * behind the leaves; the second covers the back key and the showcase across a pause.
 */
using System.IO;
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
			// TrackP is shown twice, five seconds apart, so its x position can be compared before
			// the taps open and close letter selection.
			string o = g.Run("show TrackP\nwait 5\nshow TrackP\ntap engine1\nwait 2.5\nshow Maincanvas\ntap LetterSelection/btnClose\nwait 2.5\nshow MainScreen");
			// The invariant culture keeps "-3.5" parsing the same on any locale; track[0] is read
			// before the wait and track[1] after it.
			float[] track = Regex.Matches(o, @"TrackP \((-?[\d.]+),").Select(m => float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Assert.True(track[1] > track[0]);
			Assert.Single(Regex.Matches(o, "movie title-intro.mp4"));
			Assert.Contains("sound SoundObj play BGMusic", o);
			Assert.Matches("LionEngine trigger (chain_pull|hand_wave)", o);
			Assert.Contains("Leaves oneshot leaves_close", o);
			Assert.Contains("    LetterSelection", o);
			// Only the log before the close tap is searched, so a Leaves line printed later does
			// not count.
			Assert.DoesNotContain("    Leaves", o.Substring(0, o.IndexOf("> tap LetterSelection")));
			Assert.Contains("  MainScreen", o.Substring(o.LastIndexOf("> show")));
		}
	}

	[Fact]
	public void BackKeyClosesTheTopScreenAndLosingFocusMutes()
	{
		using (Game g = new Game())
		{
			// Eleven toys give the showcase two pages; a swipe along its scrollbar lights the second.
			Directory.CreateDirectory(g.DataPath);
			File.WriteAllText(Path.Combine(g.DataPath, "GameData.xml"), "<GameData>" + string.Concat(Enumerable.Range(1, 11).Select(i => "<Toy Name=\"" + i + "\" />")) + "</GameData>");
			string o = g.Run("tap btnSettings\nwait 0.5\nback\nwait 0.5\nshow Maincanvas\ntap engine3\nwait 4\nback\nwait 3\nshow Maincanvas\n"
				+ "tap MainScreen/btnSticker\nwait 1\ntouch 0,-3.3 6,-3.3\nshow StickerShowcase/Footer/page1\npause\nresume\nshow StickerShowcase/Footer/page1");
			// Splitting on "> show" and skipping the first piece leaves shows[k] holding the
			// output of the (k+1)-th show command, up to the next show.
			string[] shows = o.Split("> show").Skip(1).ToArray();
			Assert.DoesNotContain("GrownUPScreen", shows[0]);
			Assert.Contains("    MainScreen", shows[1]);
			Assert.DoesNotContain("GameplayClose", shows[1]);
			// Before the pause, the second footer page is on, so page1 reads off.
			Assert.Contains("sprite=page_off", shows[2]);
			Assert.Contains("volume 0", o);
			Assert.Contains("volume 1", o);
			// Coming back from the pause rebuilds the open showcase from its first page.
			Assert.Contains("sprite=page_on", shows[3]);
		}
	}
}
