/*
 * Two tests drive the Title scene with scripted waits and key presses, then check the logged music
 * and text lines, the loaded level, the score and the app state.
 */
using UnityEngine;
using Xunit;

public class TitleTests : HostTest
{
	[Fact]
	public void ReturnStartsNewGameAndFliesToPluto()
	{
		Start("Title");
		// The score is raised first so that the final zero shows a new game resets it.
		ScoreManager.Instance.AddScore(5);
		Do("wait 3.1", "press Return", "wait 15");

		Assert.Contains("music: TitleSong", lines);
		Assert.Contains("text: TitleCredits: MUSIC BY SAM RIVERS (MUSICHOUSE.EXAMPLE)", lines);
		Assert.Contains("music: IntroSong", lines);
		Assert.Equal("Pluto", Application.loadedLevelName);
		Assert.Equal(0, (int)ScoreManager.Instance.score);
	}

	[Fact]
	public void ReturnDuringTheFlightSkipsToPluto()
	{
		Start("Title");
		// The second Return comes one second in, so reaching Pluto after only 0.1 more seconds
		// shows the flight was skipped.
		Do("press Return", "wait 1", "press Return", "wait 0.1");

		Assert.Equal("Pluto", Application.loadedLevelName);
		Assert.Equal(AppState.Pluto, AppManager.Instance.appState);
	}
}
