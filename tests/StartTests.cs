/*
 * A new Play opens the menu with a soundtrack and the saved best. A portrait screen switches to
 * GlobalPause and hides the headline, and landscape restores the menu. After a goal and a quit, a
 * new Play on the same prefs file shows the new best.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheBestAndPlaysTheSoundtrackThenPortraitPausesAndProgressSurvivesARestart()
	{
		Play play = new Play();
		Assert.Contains("sound: Music Sounds/Soundtracks/", string.Join("\n", play.Lines));
		Assert.Equal("Best : 0", play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));

		play.Run("screen 720 1280", "frames 2");
		Assert.Contains("state: GlobalPause", play.Run("show"));
		Assert.Null(play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
		play.Run("screen 1280 720", "frames 2");
		Assert.Contains("state: Menu", play.Run("show"));
		Assert.Equal("Best : 0", play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));

		play.Start();
		play.Goal();
		play.Run("key Escape", "wait 1", "quit");
		// The second Play reloads the prefs file the first one wrote, and the file is deleted
		// afterwards.
		Play again = new Play(play.Prefs);
		Assert.Equal("Best : 1", again.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
		File.Delete(play.Prefs);
	}
}
