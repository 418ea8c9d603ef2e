/*
 * Tests the music and sound managers by starting a scene with the base class's Start, calling the
 * managers directly, moving time on with wait commands and then reading volumes, live objects and
 * the output lines. Music players are found by the object name the manager gives each song, and
 * test clips are made in memory so that their lengths are exact.
 */
using UnityEngine;
using Xunit;

public class AudioTests : HostTest
{
	/// <summary>
	/// Returns null when no player has that name, so the tests can assert on the result as a Unity
	/// object that reads false.
	/// </summary>
	static GameObject Player(string clip)
	{
		return GameObject.Find("MusicPlayer_" + clip);
	}

	static AudioClip Clip(string name, float seconds)
	{
		// The clip is mono at 44100 Hz and not streamed, so 1.5 seconds gives 66150 samples and
		// the clip ends exactly on time.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	[Fact]
	public void SongsCrossFadeAndTheOldPlayerIsRemoved()
	{
		Start("Title");
		Do("wait 0.1");
		AudioSource title = Player("TitleSong").GetComponent<AudioSource>();
		// The cross-fade takes two seconds, so after one second the old song has fallen to about
		// half volume and the new one has risen to about half.
		MusicManager.Instance.FadeInToSong(SongName.Pluto, 2);
		AudioSource pluto = Player("PlutoSong").GetComponent<AudioSource>();
		Do("wait 1");
		Assert.Equal(0.5f, title.volume, 1);
		Assert.Equal(0.5f, pluto.volume, 1);

		// Just past the two seconds the old source has been destroyed and reads false, and only
		// the new player is left.
		Do("wait 1.1");
		Assert.False(title);
		Assert.Equal(1f, pluto.volume);
		Assert.Single(MusicManager.Instance.GetComponentsInChildren<MusicPlayer>());
		Assert.Contains("music: PlutoSong", lines);
	}

	[Fact]
	public void StopSongRemovesThePlayerAndFadeOutThenFadeInStartsOnlyWhenNothingPlays()
	{
		Start("Title");
		Do("wait 0.1");
		MusicManager.Instance.StopSong();
		Do("wait 0.02");
		Assert.Empty(MusicManager.Instance.GetComponentsInChildren<MusicPlayer>());

		// Nothing is playing here, so Mars starts at once. The second call comes while Mars plays,
		// so it only begins fading Mars out and does not start Earth.
		MusicManager.Instance.FadeOutThenFadeInToSong(1, SongName.Mars, 0);
		Assert.True(Player("MarsSong"));
		MusicManager.Instance.FadeOutThenFadeInToSong(1, SongName.Earth, 0);
		Assert.False(Player("EarthSong"));
		Assert.True(MusicManager.Instance.isFadingOut);
		Do("wait 1.1");
		Assert.False(Player("MarsSong"));
	}

	[Theory]
	[InlineData("NeptuneBridge", "RainbowSong")]
	[InlineData("Mars", "MarsSong")]
	[InlineData("Ending", "TitleSong")]
	public void EachLevelPlaysItsOwnSong(string level, string song)
	{
		Start(level);
		// The last music line shows the song the level chose; a bridge and the ending use songs
		// named after other scenes.
		MusicManager.Instance.FadeInToSongForThisLevel(0);
		Assert.Equal("music: " + song, lines.FindLast(l => l.StartsWith("music:")));
	}

	[Fact]
	public void PlayersFadeUnderTheirVolumeCapAndPlayAQueuedClipWhenTheCurrentEnds()
	{
		Start("Title");
		MusicPlayer player = new GameObject("Player").AddComponent<MusicPlayer>();
		// After one of the two seconds the volume is 0.5, so the second argument acts as the fade
		// time.
		player.Play(Clip("Short", 1.5f), 2);
		Do("wait 1");
		Assert.Equal(0.5f, player.audio.volume, 1);
		// A lower cap set during a fade takes effect at once and the fade stays under it; when the
		// fade ends the component turns itself off.
		player.SetVolume(0.25f);
		Assert.Equal(0.25f, player.audio.volume);
		Do("wait 1.1");
		Assert.Equal(0.25f, player.audio.volume);
		Assert.False(player.enabled);

		// The queued clip does not start when Queue is called but only when the current clip ends,
		// which here is between half a second and a second later.
		player.Queue(Clip("Next", 1));
		Do("wait 0.5");
		Assert.DoesNotContain("music: Next", lines);
		Do("wait 0.5");
		Assert.Contains("music: Next", lines);

		// Over a one-second fade-out from 0.25 the volume is near 0.125 at half time, and after
		// the fade the player object is gone.
		player.FadeOut(1);
		Do("wait 0.5");
		Assert.InRange(player.audio.volume, 0.12f, 0.13f);
		Do("wait 0.6");
		Assert.False(player);
	}

	[Fact]
	public void SoundsTakeAllEightPooledSourcesInTurnAndStopTogether()
	{
		Start("Title");
		// Each of the eight plays takes its own pooled source, and exactly eight sources exist.
		for (int i = 0; i < 8; i++)
		{
			SoundManager.Instance.PlaySound(SoundName.EnemyShoot);
		}
		AudioSource[] sources = SoundManager.Instance.GetComponentsInChildren<AudioSource>();
		Assert.Equal(8, sources.Length);
		Assert.All(sources, s => Assert.True(s.isPlaying));

		SoundManager.Instance.StopAllSoundClips(0);
		Assert.All(sources, s => Assert.False(s.isPlaying));
	}
}
