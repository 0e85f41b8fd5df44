using Xunit;

public class MenuTests
{
	[Fact]
	public void BootShowsTheMenuAndItsButtonsOpenScreensBehindTheLeaves()
	{
		using (Game g = new Game())
		{
			string o = g.Run("wait 5\ntap engine1\nwait 2.5\nshow Maincanvas");
			Assert.Contains("movie title-intro.mp4", o);
			Assert.Contains("sound SoundObj play BGMusic", o);
			Assert.Matches("LionEngine trigger (chain_pull|hand_wave)", o);
			Assert.Contains("Leaves oneshot leaves_close", o);
			Assert.Contains("    LetterSelection", o);
			Assert.DoesNotContain("    Leaves", o);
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
