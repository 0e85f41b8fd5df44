/*
 * Covers the settings area behind the grown-up gate: spelling the code from g.GateCode, toggles
 * that must survive into a later Run, option pages and store links, the rate prompt driven by
 * SessionCount in prefs.txt, and the share buttons' intents with and without network or installed
 * apps.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Object path prefixes; each is joined with a child name to address a button or panel.
	/// </summary>
	const string Keys = "GrownUPScreen/Container/", Opt = "SettingScreen/SettingScreenBoard/OptionsPanel/", Board = "SettingScreen/SettingScreenBoard/";

	[Fact]
	public void GateOpensSettingsOnlyForTheSpeltCode()
	{
		using (Game g = new Game())
		{
			// Only the fourth character changes, and a 9 becomes 0, so the two never match: "5839"
			// gives "5830".
			string code = g.GateCode(), wrong = code.Substring(0, 3) + (code[3] == '9' ? '0' : '9');
			// The trailing "1" after the mistyped code must not show in InputText. InputBack then
			// removes one character, so typing the code from its fourth character on completes it.
			string o = g.Run("tap btnSettings\nwait 1\n" + Game.Type(wrong + "1") + "wait 1\nshow " + Keys + "InputText\nshow SettingScreen\ntap " + Keys + "InputBack\n"
				+ Game.Type(code.Substring(3)) + "wait 1\nshow SettingScreen/btnClose\ntap SettingScreen/btnClose\nwait 1\nshow btnSettings");
			Assert.Matches("InputText .* text=\"" + wrong + "\"", o);
			// The mistyped code leaves settings closed, so showing SettingScreen fails with this
			// error.
			Assert.Contains("error no active object SettingScreen\n", o);
			Assert.Contains("  btnClose", o);
			Assert.Contains("  btnSettings", o.Substring(o.LastIndexOf("> show")));
		}
	}

	[Fact]
	public void TogglesAreSavedAndReadBackAndOptionsOpenTheirPages()
	{
		using (Game g = new Game())
		{
			// Six option toggles are tapped once each; the second Run expects exactly these six to
			// read back off.
			string toggles = string.Concat(new[] { "1", "2", "3", "4", "6", "8" }.Select(n => "tap " + Opt + n + "/Toggle\n"));
			string o = g.Run(g.OpenSettings() + "tap " + Opt + "11\ntap " + Opt + "12\ntap " + Board + "BtnRateUs\nwait 1\n" + toggles
				+ "tap " + Opt + "13\nwait 1\nshow WhyFree\ntap WhyFree/Board/btnClose\ntap " + Board + "btnSpellKids\nwait 1\ntap DownloadSpellKids/Board/btnDownload\nwait 1\nshow Maincanvas");
			Assert.Equal(2, Regex.Matches(o, "url market://details").Count);
			Assert.Equal(2, Regex.Matches(o, "url market://search").Count);
			Assert.Contains("sound SoundObj stop", o);
			Assert.Contains("  WhyFree (", o);
			Assert.DoesNotContain("WhyFree", o.Substring(o.LastIndexOf("> show")));
			Assert.DoesNotContain("DownloadSpellKids", o.Substring(o.LastIndexOf("> show")));
			// With sound off no effect plays, the lion's round jump included.
			o = g.Run(g.OpenSettings() + "show " + Opt.TrimEnd('/') + "\nadd Maincanvas Animation/newLion\nadd Maincanvas/newLion Animator events=0.1:RoundJump\nwait 0.5");
			Assert.DoesNotContain("SoundObj play", o);
			Assert.DoesNotContain("oneshot", o);
			// The count of six matches the six toggles tapped in the first Run of this Game, so
			// their state was saved and read back.
			Assert.Equal(6, Regex.Matches(o, "isOn=False").Count);
		}
	}

	[Fact]
	public void RatePromptOnTheSixthSessionYesOpensTheStoreNoLeavesSettings()
	{
		using (Game g = new Game())
		{
			Directory.CreateDirectory(g.DataPath);
			// SessionCount is preset before the Game starts, which is what makes the rate prompt
			// appear on opening settings.
			File.WriteAllText(Path.Combine(g.DataPath, "prefs.txt"), "SessionCount\t5\n");
			string o = g.Run(g.OpenSettings() + "show RateUsScreen\ntap RateUsScreen/Board/Yes\nwait 1\nshow SettingScreen/btnClose");
			Assert.Contains("text=\"Please Visit Google Play Store to Review\"", o);
			Assert.Contains("url market://details", o);
			Assert.Contains("  btnClose", o);
			// Answering Yes writes RateUsDone into the same prefs file.
			Assert.Contains("RateUsDone\t1", File.ReadAllText(Path.Combine(g.DataPath, "prefs.txt")));
		}
		using (Game g = new Game())
		{
			Directory.CreateDirectory(g.DataPath);
			File.WriteAllText(Path.Combine(g.DataPath, "prefs.txt"), "SessionCount\t1\n");
			string o = g.Run(g.OpenSettings() + "tap RateUsScreen/Board/No\nwait 1\nshow Maincanvas");
			Assert.DoesNotContain("url", o);
			Assert.DoesNotContain("RateUsScreen", o.Substring(o.LastIndexOf("> show")));
			Assert.Contains("SettingScreen", o.Substring(o.LastIndexOf("> show")));
		}
	}

	static string Share(Game g, string then = "")
	{
		// The five share buttons are tapped in this order, a second apart, so sent[i] in the
		// caller is the intent from button i.
		return g.Run(g.OpenSettings() + string.Concat(new[] { "Facebook", "WhatsApp", "Twitter", "Email", "Share" }.Select(b => "tap " + Board + "SharePanel/btn" + b + "\nwait 1\n")) + then);
	}

	[Fact]
	public void ShareAddressesAnInstalledAppOrElseSendsTheGeneralText()
	{
		// Apps lists the installed packages: Facebook and Gmail are present, WhatsApp and Twitter
		// are not.
		using (Game g = new Game { Apps = "com.facebook.katana,com.google.android.gm" })
		{
			string[] sent = Share(g).Split('\n').Where(l => l.Contains("intent action=android.intent.action.SEND")).ToArray();
			Assert.Equal(5, sent.Length);
			Assert.Contains("TEXT=\"Fun phonics", sent[0]);
			Assert.EndsWith("package=com.facebook.katana", sent[0]);
			Assert.Contains("SUBJECT=", sent[3]);
			Assert.EndsWith("package=com.google.android.gm", sent[3]);
			// Indexes 1, 2 and 4 are WhatsApp, Twitter and the general Share button; none has an
			// installed package, so each sends the general text without a package.
			foreach (int i in new[] { 1, 2, 4 })
			{
				Assert.Contains("is the best fun phonics", sent[i]);
				Assert.DoesNotContain("package=", sent[i]);
			}
		}
	}

	[Fact]
	public void OfflineNothingIsSharedOrOpened()
	{
		using (Game g = new Game { Online = false, Apps = "com.facebook.katana" })
		{
			// The download dialog still opens offline, so its close button is found even though no
			// link is opened.
			string o = Share(g, "tap " + Board + "BtnRateUs\ntap " + Board + "btnSpellKids\nwait 1\ntap DownloadSpellKids/Board/btnDownload\nwait 1\nshow DownloadSpellKids/Board/btnClose");
			Assert.DoesNotContain("intent", o);
			Assert.DoesNotContain("url", o);
			Assert.Contains("  btnClose", o);
		}
	}
}
