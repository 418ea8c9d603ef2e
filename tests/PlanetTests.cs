/*
 * Plays single planet levels: the Pluto intro, the limits of the hero's movement, shots, deaths
 * and continues, the easing of ground speed, and the enemy timeline the spawner builds. Most tests
 * begin with Fly, which stops the timeline so that only the enemies a test places with Spawn
 * exist, and they aim with ShootAt. Timeline reads the spawner's private event list by reflection
 * to check its order, its spacing, its three boss entries and the bridge after them.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlanetTests : HostTest
{
	static HeroController Hero { get { return HeroController.Instance; } }

	static ArrayList Timeline()
	{
		// Uses reflection because the field is not public; the list is whatever the spawner has
		// built by this point.
		return (ArrayList)typeof(EnemySpawner).GetField("enemySpawnEvents", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(EnemySpawner.Instance);
	}

	[Fact]
	public void PlutoIntroRevivesTheHeroAndStartsPlay()
	{
		Start("Pluto");
		Assert.Equal(HeroState.Dead, Hero.heroState);
		Assert.True(GameObject.Find("Tomb(Clone)"));
		Do("wait 1.1");
		Assert.Contains("sound: AriseVox", lines);
		Assert.True(GameObject.Find("IntroText1"));
		Do("press Space", "press Space");
		Assert.Equal(HeroState.Reviving, Hero.heroState);
		Do("wait 0.1");
		// The title has started rising above its centre height of 100.
		Assert.True(GameObject.Find("LevelTitle").transform.position.y > 102);
		Do("wait 5");

		Assert.Equal(HeroState.Flying, Hero.heroState);
		Assert.False(GameObject.Find("Tomb(Clone)"));
		Assert.Equal(10f, GameManager.Instance.groundSpeed);
		Assert.Contains("text: Text: PLUTO", lines);
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Enemy"));
	}

	[Fact]
	public void ArrowsMoveTheHeroToTheLaneEdgeAndTheCameraFollows()
	{
		Start("Neptune");
		// Holding right for two seconds reaches the edge of the lane. The camera follows to 84% of
		// that x and tilts.
		Do("press Return", "hold RightArrow 2");

		Assert.Equal(HeroState.Flying, Hero.heroState);
		Assert.Equal(Constants.FAR_MAX_X, Hero.transform.position.x, 3);
		Assert.Equal(Constants.FAR_MAX_X * 0.84f, Camera.main.transform.position.x, 3);
		Assert.NotEqual(Quaternion.identity.z, Camera.main.transform.rotation.z);
		Assert.Equal(10f, GameManager.Instance.groundSpeed);
	}

	[Fact]
	public void HeroStopsAtTheBandAndLaneEdges()
	{
		Fly("Neptune", 1);
		// x −3 and y 0.5 are the lower-left limits and 1.55 is the top, the same height band
		// ShootAt searches.
		Do("hold LeftArrow 2", "hold DownArrow 1");
		Assert.Equal(new Vector3(-3, 0.5f, -8.7f).ToString(), Hero.transform.position.ToString());
		Do("hold UpArrow 2");
		Assert.Equal(1.55f, Hero.transform.position.y, 3);
	}

	[Fact]
	public void ABulletHitsTheFloaterInLineAndScores()
	{
		// 1.025 is 0.5 + 0.5 × 1.05, the height that matches pctY 0.5 under the same mapping
		// ShootAt uses, so the shot is in line with the floater.
		Fly("Neptune", 1.025f);
		GameObject floater = Spawn(EnemySpawner.Instance.SquareFloater, 0, 0.5f);
		Do("press Space");
		Assert.Contains(lines, l => l.StartsWith("sound: HeroFire"));

		Assert.True(Until(() => !floater, 3));
		Assert.True(GameObject.Find("Explosion(Clone)"));
		Assert.Contains("text: ScoreText(Clone): SCORE: 100", lines);
		Assert.Contains(lines, l => l.StartsWith("sound: EnemyDie"));
		Do("wait 1");
		Assert.False(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void AnObstacleIsHitByABulletFiredAlongTheGround()
	{
		// At the lowest height, 0.5, the bullet runs along the ground to the low obstacle at pctY
		// 0.
		Fly("Neptune", 0.5f);
		GameObject obstacle = Spawn(EnemySpawner.Instance.LowObstacle, 0, 0);
		Do("press Space");

		Assert.True(Until(() => !obstacle, 3));
		Assert.Equal(HeroState.Shooting, Hero.heroState);
		// The obstacle gives 50 points, half of the floater's 100.
		Assert.Equal(50, (int)ScoreManager.Instance.score);
	}

	[Theory]
	[InlineData("Pluto", false, 20)]
	[InlineData("Neptune", false, 30)]
	[InlineData("Uranus", false, 40)]
	[InlineData("Saturn", true, 40)]
	[InlineData("Sun", false, 90)]
	public void EachPlanetBuildsItsTimelineThenBossesAndTheBridge(string level, bool training, int entries)
	{
		StartWith(level, training);
		ArrayList timeline = Timeline();
		// The list holds the level's own enemies, then three bosses, then the bridge, hence
		// entries + 4.
		Assert.Equal(entries + 4, timeline.Count);
		float last = 0;
		for (int i = 0; i < entries; i++)
		{
			EnemySpawner.EnemySpawnEvent entry = (EnemySpawner.EnemySpawnEvent)timeline[i];
			// Entries are in time order and at least 0.2 seconds apart; 1e-4 allows for float
			// rounding.
			Assert.True(entry.spawnTime >= last + 0.2f - 1e-4f);
			Assert.DoesNotContain(entry.enemyObject, new[] { EnemySpawner.Instance.BossObject, EnemySpawner.Instance.StarBridgeObject });
			last = entry.spawnTime;
		}
		for (int i = entries; i < entries + 3; i++)
		{
			EnemySpawner.EnemySpawnEvent boss = (EnemySpawner.EnemySpawnEvent)timeline[i];
			Assert.Same(EnemySpawner.Instance.BossObject, boss.enemyObject);
			// All three bosses come five seconds after the last enemy and the bridge 0.2 seconds
			// after them. For example, a last enemy at 60 puts the bosses at 65 and the bridge at
			// 65.2.
			Assert.Equal(last + 5, boss.spawnTime, 3);
		}
		Assert.Equal(last + 5.2f, ((EnemySpawner.EnemySpawnEvent)timeline[entries + 3]).spawnTime, 3);
	}

	[Theory]
	[InlineData(EnemySpawner.PatternType.Corridor, new[] { -0.5f, 0.5f })]
	[InlineData(EnemySpawner.PatternType.Quad, new[] { -0.75f, 0.75f, -0.25f, 0.25f })]
	[InlineData(EnemySpawner.PatternType.Quint, new[] { -1f, 1f, -0.5f, 0.5f, 0f })]
	[InlineData(EnemySpawner.PatternType.TripCenter, new[] { -0.25f, 0.25f, 0f })]
	[InlineData(EnemySpawner.PatternType.TripLeft, new[] { -1f, -0.75f, -0.5f })]
	[InlineData(EnemySpawner.PatternType.TripRight, new[] { 1f, 0.75f, 0.5f })]
	[InlineData(EnemySpawner.PatternType.Walls, new[] { -1f, 1f })]
	public void EachPatternPlacesItsEnemiesAcrossTheLane(EnemySpawner.PatternType pattern, float[] places)
	{
		Fly("Neptune", 1);
		// Each place is a fraction of FAR_MAX_X, so −0.5 is half the lane to the left. Enemies are
		// compared in the order the tag search returns them.
		new EnemySpawner.EnemySpawnEvent(EnemySpawner.Instance.LowObstacle, 0, pattern, 0, true).Activate();

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(places.Length, enemies.Length);
		for (int i = 0; i < places.Length; i++)
		{
			Assert.Equal(places[i] * Constants.FAR_MAX_X, enemies[i].transform.position.x, 3);
			Assert.Equal(15f, enemies[i].transform.position.z, 3);
		}
	}

	[Fact]
	public void SingleEntriesComeAcrossTheWholeLane()
	{
		Start("Sun");
		// Both bounds start at 0, so only entries past ±0.1 show that the lane is used on both
		// sides.
		float left = 0, right = 0;
		foreach (EnemySpawner.EnemySpawnEvent entry in Timeline())
		{
			if (entry.enemyObject != EnemySpawner.Instance.BossObject)
			{
				left = System.Math.Min(left, entry.pctX);
				right = System.Math.Max(right, entry.pctX);
			}
		}
		Assert.True(left < -0.1f);
		Assert.True(right > 0.1f);
	}

	[Fact]
	public void TouchingAnEnemyKillsTheHeroAndReturnPaysToContinue()
	{
		Fly("Neptune", 1);
		Spawn(EnemySpawner.Instance.SquareFloater, 0, 0.5f);
		// The hero at height 1 is almost in line with the floater at 1.025, so it dies on contact
		// within four seconds.
		Assert.True(Until(() => Hero.heroState == HeroState.Dying, 4));
		Assert.Contains(lines, l => l.StartsWith("sound: GuitarFart"));
		Assert.Equal(1, (int)ScoreManager.Instance.deathCount);
		Assert.True(Until(() => Hero.heroState == HeroState.Dead, 4));
		Do("wait 0.1");
		Assert.Equal(0f, GameManager.Instance.groundSpeed);
		Assert.True(GameObject.Find("Tomb(Clone)"));
		// With one death the continue costs 0, as the cost test below also shows.
		Assert.Contains("text: ContinueMenu(Clone): CONTINUE? COST: 0\\nPRESS ENTER", lines);

		// After paying and four seconds the hero flies again, and the level song has started a
		// second time.
		Do("press Return", "wait 4");
		Assert.False(GameObject.Find("ContinueMenu(Clone)"));
		Assert.Equal(HeroState.Flying, Hero.heroState);
		Assert.Equal(10f, GameManager.Instance.groundSpeed);
		Assert.Equal(2, lines.FindAll(l => l == "music: NeptuneSong").Count);
	}

	[Fact]
	public void ContinuesCostTheSquareOfTheDeathsAfterTheFirst()
	{
		Start("Neptune");
		ScoreManager score = ScoreManager.Instance;
		// 50 points are 5,000. With three deaths the cost is (3 − 1)² × 100 = 400 and the true
		// score is 5,000 − 400 = 4,600; paying the cost brings the score to that same 4,600.
		score.AddScore(50);
		score.AddDeath();
		Assert.Equal(0, score.GetContinueCost());
		score.AddDeath();
		score.AddDeath();
		Assert.Equal(400, score.GetContinueCost());
		Assert.Equal(4600, score.GetTrueScore());
		score.SubtractContinueCost();
		Assert.Equal(4600, (int)score.score);

		// In infinite continue mode the cost is 0 however many deaths there are.
		AppManager.Instance.isInfiniteContinueMode = true;
		Assert.Equal(0, score.GetContinueCost());
	}

	[Fact]
	public void GroundEasesFromWhereItIsAndSnapsAtTheEnd()
	{
		Fly("Neptune", 1);
		GameManager game = GameManager.Instance;
		game.SetGroundSpeedPct(0, 0);
		Assert.Equal(0f, game.groundSpeed);
		// Full speed is 10. Easing to 1 over 2 seconds gives 5 after one second, and easing from 5
		// to 0 over 1 second gives 2.5 at half time, so each ease starts from the current speed.
		game.SetGroundSpeedPct(1, 2);
		Do("wait 1");
		Assert.Equal(5f, game.groundSpeed, 1);
		game.SetGroundSpeedPct(0, 1);
		Do("wait 0.5");
		Assert.Equal(2.5f, game.groundSpeed, 1);
		// Once its time is up the ease lands on exactly 0.
		Do("wait 0.6");
		Assert.Equal(0f, game.groundSpeed);

		// While a boss battle is active, resuming after a revive leaves the ground stopped.
		game.isBossBattleActive = true;
		game.ResumeAfterRevivingHero();
		Do("wait 3");
		Assert.Equal(0f, game.groundSpeed);
	}

	[Fact]
	public void ReviveDestroysEnemiesWithinFourUnitsOnly()
	{
		Fly("Neptune", 1);
		GameObject near = Spawn(EnemySpawner.Instance.SquareObstacle, 0, 0);
		GameObject far = Spawn(EnemySpawner.Instance.SquareObstacle, 0, 0);
		// 3.9 units to the side is inside the four-unit radius, and 4.1 units ahead is outside it.
		near.transform.position = Hero.transform.position + new Vector3(3.9f, 0, 0);
		far.transform.position = Hero.transform.position + new Vector3(0, 0, 4.1f);
		Hero.GoToState(HeroState.Reviving);
		Do("wait 0.1");

		Assert.False(near);
		Assert.True(far);
	}

	[Fact]
	public void InvincibilityEnds()
	{
		Fly("Neptune", 1);
		// A hit during the one second of invincibility changes nothing, and a hit after 1.1
		// seconds kills the hero.
		Hero.SetInvincible(1);
		Hero.Hit();
		Assert.Equal(HeroState.Flying, Hero.heroState);
		Do("wait 1.1");
		Hero.Hit();
		Assert.Equal(HeroState.Dying, Hero.heroState);
	}
}
