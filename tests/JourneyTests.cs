/*
 * Drives longer stretches of play: boss fights that open the rainbow bridge, bridge levels and
 * their guardian waves, the order of levels, the ending and the sign-in message. Tests move time
 * with Until and wait commands, place enemies and aim shots with the base class helpers, and read
 * private spawner queues by reflection. Progress is judged by the loaded level name, live tagged
 * objects and the output lines, which record sounds, music, text and script evaluations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class JourneyTests : HostTest
{
	static HeroController Hero { get { return HeroController.Instance; } }

	[Fact]
	public void ShootingTheBossesOpensTheBridgeToTheNextLevel()
	{
		Start("Pluto");
		// The presses get past the intro. Invincibility keeps enemy fire from ending the run while
		// Until waits up to 60 seconds for the boss battle.
		Do("press Space", "press Space", "press Space", "wait 2");
		Hero.SetInvincible(1000);
		Assert.True(Until(() => GameManager.Instance.isBossBattleActive, 60));
		Assert.Equal(0f, GameManager.Instance.groundSpeed);
		// Marks where the battle's output starts, so that the shot sound is looked for only in
		// lines written after it.
		int battleStart = lines.Count;
		Do("wait 3.1");
		Assert.Contains("sound: EnemyShoot", lines.GetRange(battleStart, lines.Count - battleStart));

		GameObject[] bosses = GameObject.FindGameObjectsWithTag("Boss");
		Assert.Equal(3, bosses.Length);
		foreach (GameObject boss in bosses)
		{
			// This check runs before each boss is shot, so the bridge must not appear while any
			// boss is still alive.
			Assert.False(GameObject.Find("Rainbow 0"));
			ShootAt(boss);
			Assert.True(Until(() => !boss, 2));
		}
		Do("wait 0.1");
		Assert.True(GameObject.Find("Rainbow 0"));
		Assert.True(Until(() => Application.loadedLevelName == "NeptuneBridge", 12));
		Assert.Contains("sound: RainbowBridgeStart", lines);
	}

	[Fact]
	public void WithoutBossesTheBridgeOpensOnArrivalAndLeavesAfterItsCountdown()
	{
		Fly("Neptune", 1);
		// The timeline is stopped, so no bosses come; only the bridge is placed, and it opens when
		// the ground stops.
		new EnemySpawner.EnemySpawnEvent(EnemySpawner.Instance.StarBridgeObject, 0, 0).Activate();
		Assert.True(Until(() => GameManager.Instance.groundSpeed == 0, 3));
		Do("wait 0.05");
		Assert.True(GameObject.Find("Rainbow 0"));
		Assert.False(GameManager.Instance.isBossBattleActive);

		Assert.True(Until(() => lines.Contains("sound: RainbowBridgeStart"), 8));
		// The hero is still on Neptune 3.2 seconds after the bridge sound and on the next bridge
		// level by 3.4 seconds.
		Do("wait 3.2");
		Assert.Equal("Neptune", Application.loadedLevelName);
		Do("wait 0.2");
		Assert.Equal("UranusBridge", Application.loadedLevelName);
	}

	[Fact]
	public void ShootingEveryGuardianSendsTheHeroOnToTheNextPlanet()
	{
		Start("NeptuneBridge");
		Hero.SetInvincible(1000);
		Do("wait 0.1");
		Assert.False(RainbowSpawner.Instance.AreAllGuardiansDestroyed());
		// Tries for at most 3600 frames, one minute at 60 frames a second. Each frame it shoots
		// the first enemy that has no GroundMover, then waits up to a second for that enemy to
		// die.
		for (int frame = 0; frame < 3600 && !RainbowSpawner.Instance.AreAllGuardiansDestroyed(); frame++)
		{
			GameObject stopped = Array.Find(GameObject.FindGameObjectsWithTag("Enemy"), g => !g.GetComponent<GroundMover>());
			if (stopped != null)
			{
				ShootAt(stopped);
				Until(() => !stopped, 1);
			}
			Engine.Step();
		}
		Assert.True(RainbowSpawner.Instance.AreAllGuardiansDestroyed());
		// This bridge queues 6 guardians (see the theory below), so 600 in all means 100 for each.
		Assert.Equal(600, (int)ScoreManager.Instance.score);
		Assert.Contains("sound: EnemyShoot", lines);

		Assert.True(Until(() => Hero.heroState == HeroState.RainbowJet, 2));
		Assert.True(Until(() => Application.loadedLevelName == "Neptune", 4));
	}

	[Theory]
	[InlineData("NeptuneBridge", false, 6)]
	[InlineData("MarsBridge", false, 30)]
	[InlineData("SunBridge", false, 54)]
	[InlineData("SunBridge", true, 36)]
	public void BridgesQueueWavesByStageInLanesThatNeverRepeat(string level, bool training, int guardians)
	{
		StartWith(level, training);
		// StartWith has run no frame of the level, so Start is sent here and the spawner builds
		// its queue with the training flag already set.
		RainbowSpawner.Instance.gameObject.SendMessage("Start");
		ArrayList queue = (ArrayList)typeof(RainbowSpawner).GetField("guardianSpawnEvents", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RainbowSpawner.Instance);

		Assert.Equal(guardians, queue.Count);
		// The lane is pctX divided by 0.75 and rounded. For example, 0.7 and 0.8 both give lane 1,
		// so two neighbours at those places would fail the test.
		for (int i = 1; i < queue.Count; i++)
		{
			float lane = (float)Math.Round(((RainbowSpawner.EnemySpawnEvent)queue[i]).pctX / 0.75f);
			Assert.NotEqual((float)Math.Round(((RainbowSpawner.EnemySpawnEvent)queue[i - 1]).pctX / 0.75f), lane);
		}
	}

	[Theory]
	[InlineData("NeptuneBridge", 2)]
	[InlineData("SunBridge", 4)]
	public void NoMoreGuardiansThanTheStageAllowsAreAliveAtOnce(string level, int limit)
	{
		Start(level);
		Hero.SetInvincible(1000);
		// Counts the enemies on each frame for 15 seconds and keeps the highest count. It must
		// equal the limit exactly, so the limit is both reached and never passed.
		int most = 0;
		for (int frame = 0; frame < 900; frame++)
		{
			Engine.Step();
			most = Math.Max(most, GameObject.FindGameObjectsWithTag("Enemy").Length);
		}
		Assert.Equal(limit, most);
	}

	[Theory]
	[InlineData("MarsBridge", false, false, false, 1, 3)]
	[InlineData("EarthBridge", false, true, false, 1, 3)]
	[InlineData("VenusBridge", false, true, true, 1, 3)]
	[InlineData("MercuryBridge", false, true, true, 0.5f, 1.5f)]
	[InlineData("MercuryBridge", true, true, true, 1.5f, 4.5f)]
	public void GuardiansBobFireAndHurryByStage(string level, bool training, bool bob, bool fire, float delayMin, float delayMax)
	{
		StartWith(level, training);
		// Far ahead, so it never reaches its stop, where it would fire.
		Transform guardian = ((GameObject)UnityEngine.Object.Instantiate(RainbowSpawner.Instance.GuardianObject, new Vector3(0, 2, 1000), Quaternion.identity)).transform;
		var delays = new List<float>();
		// lastShot starts at frame 0, so the first delay is counted from the start of the loop.
		for (int frame = 0, lastShot = 0; frame <= 600; frame++)
		{
			Engine.Step();
			// Only bullets past z 500 can come from the distant guardian. Each rise in their count
			// is taken as one new shot, and its gap in frames is divided by 60 to give seconds.
			if (Array.FindAll(UnityEngine.Object.FindObjectsOfType<EnemyBullet>(), bullet => bullet.transform.position.z > 500).Length > delays.Count)
			{
				delays.Add((frame - lastShot) / 60f);
				lastShot = frame;
			}
		}

		// Any change from the starting height of 2 counts as bobbing.
		Assert.Equal(bob, guardian.position.y != 2);
		// Delays fill the stage's range.
		Assert.All(delays, delay => Assert.InRange(delay, delayMin - 0.02f, delayMax + 0.02f));
		// A stage that fires must give gaps on both sides of the middle of its range; for 1 to 3
		// the middle is 2. A stage that does not fire gives no gaps, so both checks are false.
		Assert.Equal(fire, delays.Exists(delay => delay < (delayMin + delayMax) / 2));
		Assert.Equal(fire, delays.Exists(delay => delay > (delayMin + delayMax) / 2));
	}

	[Fact]
	public void TheRainbowPlanetGrowsToItsFinalScale()
	{
		Start("NeptuneBridge");
		Transform planet = GameObject.Find("RainbowPlanet").transform;
		Do("wait 31");
		Assert.Equal(40f, planet.localScale.x, 3);
		Assert.Equal(10f, planet.position.y, 0);
	}

	[Fact]
	public void NextLevelFollowsAppStateOrderAndEndingGoesBackToTitle()
	{
		Start("Title");
		// GoToNextLevel is called twice before each frame, yet the level moves on by only one.
		// Taking i modulo 21 wraps the last step back to state 0.
		for (int i = 1; i <= 21; i++)
		{
			AppManager.Instance.GoToNextLevel();
			AppManager.Instance.GoToNextLevel();
			Engine.Step();
			Assert.Equal(((AppState)(i % 21)).ToString(), Application.loadedLevelName);
			Assert.Equal((AppState)(i % 21), AppManager.Instance.appState);
		}
	}

	[Fact]
	public void TheEndingShowsAndSubmitsBothScoresThenGoesBackToTitle()
	{
		Start("Title");
		// 12 points show as 1,200, so points count in hundreds. Three deaths give a continue cost
		// of (3 − 1)² × 100 = 400, and 1,200 − 400 = 800 is the true score.
		ScoreManager.Instance.AddScore(12);
		for (int i = 0; i < 3; i++)
		{
			ScoreManager.Instance.AddDeath();
		}
		Application.LoadLevel("Ending");
		Do("wait 0.1");

		// The doubled backslash means the expected line holds a literal backslash followed by n.
		Assert.Contains("text: ScoreText(Clone): FINAL SCORE: 1,200\\nTRUE SCORE: 800", lines);
		Assert.Contains("eval: kongregate.stats.submit('Final Score', 1200);", lines);
		Assert.Contains("eval: kongregate.stats.submit('True Score', 800);", lines);
		Assert.True(Until(() => Application.loadedLevelName == "Title", 60));
	}

	[Fact]
	public void ReturnSkipsTheEnding()
	{
		Start("Ending");
		Do("wait 1", "press Return");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void TheSunGrowsAsPassedPlanetsExplodeThenShrinks()
	{
		Start("Ending");
		Transform sun = GameObject.Find("Sun").transform;
		Do("wait 3.1");
		// pct is the camera's share of the way from z −10 to z −970, and the sun's scale grows
		// with its square from 2.5 to 200. For example, at z −490 pct is 0.5 and the scale is 2.5
		// + 0.25 × 197.5 = 51.875.
		Assert.True(Until(() => Camera.main.transform.position.z < -500, 20));
		float pct = (Camera.main.transform.position.z + 10) / -960f;
		Assert.Equal(2.5f + pct * pct * 197.5f, sun.localScale.x, 1);
		Assert.False(GameObject.Find("Mercury"));
		Assert.True(GameObject.Find("Saturn"));

		// Later the sun comes back down to exactly 20, and by then Pluto is the only planet left.
		Assert.True(Until(() => sun.localScale.x == 20, 30));
		Assert.Equal("Pluto", Assert.Single(GameObject.FindGameObjectsWithTag("Planet")).name);
	}

	[Fact]
	public void SignInReadsTheUserAndSubmitsASecondLater()
	{
		Start("Title");
		// The argument holds the ID and the name, split by the bar. The quote and the backslash in
		// the name must come out escaped inside the script string.
		Do("send \"KongregateManager (PERSISTENT)\" OnKongregateWebAPILoaded 7|o'b\\c");
		Assert.Contains(lines, l => l.EndsWith("currentKongregatePlayerID is 7');"));
		Assert.Contains(lines, l => l.EndsWith("webUsername is o\\'b\\\\c');"));
		// Scores are submitted one second after sign-in: not yet at 0.9 seconds, but by 1.1.
		Do("wait 0.9");
		Assert.DoesNotContain(lines, l => l.Contains("stats.submit"));
		Do("wait 0.2");
		Assert.Contains("eval: kongregate.stats.submit('Final Score', 0);", lines);
	}
}
