/*
 * Checks that the camera and boards follow the screen shape across sizes and a runtime change, and
 * that scripts attached with the add command behave as asserted: fading, rotation, particles, the
 * lion's sound events, line drawing, the hand's colour, sprite-sheet frames and a GUI button
 * sound.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ShapeScriptsTests
{
	[Fact]
	public void CameraPositionsAndBoardsFollowTheScreenShapeAndItsChanges()
	{
		using (Game g = new Game())
		{
			// 2160x1080 gives aspect 2; the expected camera size is 5.625 with a 1.25 board scale.
			g.Screen = "2160x1080";
			// The mid-run "screen 1280x800" command (aspect 1.6) must update the camera to size
			// 6.25 and drop the board scale.
			string o = g.Run("show Main Camera\nshow btnSettings\ntap btnSettings\nwait 1\nshow GrownUPScreen/Container\nscreen 1280x800\nshow Main Camera\nshow GrownUPScreen/Container");
			Assert.Contains("Main Camera (0.0, 0.0, -10.0) size=5.625 aspect=2", o);
			Assert.Contains("btnSettings (-10.2, 4.7, 0.0)", o);
			Assert.Contains("Container (0.0, 0.0, 0.0) scale=(1.25, 1.25, 1)", o);
			Assert.Contains("Main Camera (0.0, 0.0, -10.0) size=6.25 aspect=1.6", o);
			// The newline right after the position proves no scale is printed once the shape
			// changes.
			Assert.Contains("Container (0.0, 0.0, 0.0)\n", o);
			g.Screen = "1024x768";
			o = g.Run("show Main Camera\nshow btnSettings");
			Assert.Contains("Main Camera (0.0, 0.0, -10.0) size=5.625 aspect=1.5", o);
			Assert.Contains("btnSettings (-7.6, 4.7, 0.0)", o);
		}
	}

	[Fact]
	public void AttachedScriptsDoTheirJobs()
	{
		using (Game g = new Game())
		{
			// Each "add" line creates an object or a component under a path. The Animator's events
			// fire named calls at the given seconds, and the three-point touch feeds DrawLine.
			string o = g.Run(string.Join("\n",
				"add Maincanvas Stage", "add Maincanvas/Stage tk2dSprite", "add Maincanvas/Stage Alfa",
				"add Maincanvas/Stage ParticleSystem", "add Maincanvas/Stage TraceParticleDestroy", "add Maincanvas/Stage Rotation",
				"add Maincanvas Party", "add Maincanvas/Party Ballon", "add Maincanvas/Party Dance", "add Maincanvas/Party CompleteAnimation",
				"add Maincanvas Lion", "add Maincanvas/Lion AudioSource", "add Maincanvas/Lion Animator events=0.5:Jump|1:Telling_NO",
				"add Maincanvas/Lion LionAnim clip_jump=$Sounds/jump clip_No=$Sounds/no",
				"add Maincanvas Letter", "add Maincanvas/Stage DrawLine", "touch 0,2 1,3 2,2",
				"wait 0.3", "show Maincanvas/Stage", "show Letter(Clone)",
				"add Maincanvas Hand", "add Maincanvas/Hand SpriteRenderer", "add Maincanvas/Hand Animator events=0.1:TurnRed", "add Maincanvas/Hand HandAnimation", "wait 5.6", "show Maincanvas"));
			Assert.Contains("Stage (0.0, 0.0, 0.0) rot=(0, 0, 24) color=RGBA(1.00, 1.00, 1.00, 0.81) rate=10", o);
			// points=3 matches the three points of the touch.
			Assert.Contains("Letter(Clone) (0.0, 0.0, 0.0) offset=0,0 queue=2000 order=0 points=3", o);
			Assert.Contains("animator Lion trigger jump\n  sound Lion oneshot jump", o);
			Assert.Contains("animator Lion trigger telling_no\n  sound Lion oneshot no", o);
			Assert.Contains("smoke(Clone)", o);
			Assert.Contains("Hand (0.0, 0.0, 0.0) color=RGBA(1.00, 0.00, 0.00, 1.00)", o);
			Assert.DoesNotContain("Party", o.Substring(o.LastIndexOf("> show")));
			Assert.DoesNotContain("exception", o);
		}
	}

	[Fact]
	public void SpriteSheetStepsThroughEveryFrameLeftToRightRowByRow()
	{
		using (Game g = new Game())
		{
			// A 3 by 2 sheet at 2 fps changes frame every 0.5 s; the first 0.25 s wait puts each
			// show mid-frame, and twelve shows cover the six frames twice.
			string o = g.Run("add Maincanvas Sheet\nadd Maincanvas/Sheet MeshRenderer\nadd Maincanvas/Sheet SpriteSheet _uvTieX=3 _uvTieY=2 _fps=2\nwait 0.25\n"
				+ string.Concat(Enumerable.Repeat("show Maincanvas/Sheet\nwait 0.5\n", 12)));
			string frames = string.Join(" ", Regex.Matches(o, "offset=(\\S+)").Select(m => m.Groups[1].Value));
			// The offsets step u by thirds (0, 0.333, 0.667) across the top row at v=0.5, then
			// across the bottom row at v=0.
			Assert.Contains("0,0.5 0.333,0.5 0.667,0.5 0,0 0.333,0 0.667,0", frames);
		}
	}

	[Fact]
	public void EffectsPlayThroughAudioPlayer()
	{
		using (Game g = new Game())
		{
			string o = g.Run("add Maincanvas Player\nadd Maincanvas/Player AudioSource\nadd Maincanvas/Player testscriptSound clip_BG3=$Sounds/BG3\ngui BG 3");
			Assert.Contains("gui button BG 3\n  sound Player oneshot BG3", o);
		}
	}
}
