using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RewardsTests
{
	// One finished round of Find the letter: every balloon is tapped (wrong ones only wobble), then Next.
	const string Round = "tap FindLetter/balloon1\ntap FindLetter/balloon2\ntap FindLetter/balloon3\ntap FindLetter/balloon4\nwait 8\ntap FindLetter/panel_Next/btnFindNext\nwait 8\n";
	const string ThreeRounds = "tap engine3\nwait 4\n" + Round + Round + Round;

	// The printed lines of the n-th command that starts with the given text.
	static string After(string output, string command, int n = 0)
	{
		return output.Split("\n> ").Where(s => s.StartsWith(command)).ElementAt(n);
	}

	static int Tiles(string output) { return Regex.Matches(output, @"\n\s+Sticker \(").Count; }

	[Fact]
	public void BoardThenGiftAreSavedAndShownInTheShowcase()
	{
		using (Game g = new Game())
		{
			string o = g.Run(ThreeRounds +
				"drag StickerScreen/Container/2 StickerScreen/Lion\nshow StickerScreen/Container/2\n" +
				"drag StickerScreen/Container/2 StickerScreen/Collection\nshow StickerScreen/Container/2\n" +
				"tap StickerScreen/panel_Next/btnNext\nwait 8\nshow FindLetter/Title\n" +
				"back\nwait 3\ntap MainScreen/btnSticker\nwait 1\nshow StickerShowcase\ntap StickerShowcase/close\nwait 1\n" +
				ThreeRounds + "show StickerScreen\ntap StickerScreen/btnSticker\nwait 8\nshow FindLetter/Title\n");
			// A drop outside the board sends the sticker back to its slot; a drop on the board keeps it there.
			Assert.Contains("2 (-3.9, -3.0,", After(o, "show StickerScreen/Container/2", 0));
			Assert.Contains("2 (0.0, 2.0,", After(o, "show StickerScreen/Container/2", 1));
			Assert.Contains("txt_letter", After(o, "show FindLetter/Title", 0));
			// Only a sticker is saved so far: the toys tab is empty and says so.
			Assert.Contains("txtNo (0.0, 0.3, 0.0) text=\"No Any Toy\"", After(o, "show StickerShowcase"));
			Assert.Contains("btnSticker", After(o, "show StickerScreen\n"));
			Assert.Contains("txt_letter", After(o, "show FindLetter/Title", 1));

			o = g.Run("tap MainScreen/btnSticker\nwait 1\nshow StickerShowcase/Mainscroll\ntap StickerShowcase/Title/btnSticker\nwait 0.5\nshow StickerShowcase/Mainscroll\n");
			Assert.Equal(1, Tiles(After(o, "show StickerShowcase/Mainscroll", 0)));
			Assert.Equal(1, Tiles(After(o, "show StickerShowcase/Mainscroll", 1)));
		}
	}
}
