// The host's scenes: what Unity's scene files would hold. Objects, components, tags, layers,
// positions, scales and inspector values only; art and audio are blank placeholders (named clips,
// textures with a size, plain materials).

using System;
using UnityEngine;

/// <summary>
/// Each scene is a builder method that Register hands to Engine; building only makes objects, so
/// Awake runs once the builder returns, for each behaviour in the order it was added. Because of
/// that, every field set right after an AddComponent is already in place when Awake runs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// GUI elements are placed as offsets from this point, and GuiCamera sits 10 units in front of
	/// it with orthographic size 5, so the GUI view spans y 95 to 105 around x 0.
	/// </summary>
	static readonly Vector3 guiCentre = new Vector3(0, 100, 0);

	/// <summary>
	/// Register sets this and Managers copies it into each new AppManager. A later copy destroys
	/// itself in Awake, so only the first AppManager's value counts.
	/// </summary>
	static bool allowDebugOptions;

	/// <summary>
	/// One scene per AppState, in AppState order, so the scene index is the AppState value.
	/// </summary>
	public static void Register(bool debug)
	{
		allowDebugOptions = debug;
		// Enum.GetValues gives values sorted by number, and Engine numbers scenes in the order
		// they are added. The scene index therefore equals the AppState value only while
		// AppState's values run 0, 1, 2… with no gaps, which AppManager relies on when it casts a
		// loaded index back to AppState.
		foreach (AppState level in Enum.GetValues<AppState>())
		{
			if (level == AppState.Title)
			{
				Engine.AddScene(level.ToString(), Title);
			}
			else if (level == AppState.Ending)
			{
				Engine.AddScene(level.ToString(), Ending);
			}
			else if (Constants.IsBridgeLevel(level.ToString()))
			{
				// Each foreach iteration has its own level variable, so each lambda builds its own
				// level rather than the last one.
				Engine.AddScene(level.ToString(), () => Bridge(level));
			}
			else
			{
				Engine.AddScene(level.ToString(), () => Planet(level));
			}
		}
	}

	static void Title()
	{
		Managers();
		MainCamera(new Vector3(0, 10, -1200));
		GuiCamera();
		// The Sun from SolarSystem is not needed on the title screen, so it is discarded.
		GameObject pluto = SolarSystem(out _);

		TitleMenu menu = Make("TitleMenu", Vector3.zero, Vector3.one).AddComponent<TitleMenu>();
		menu.planetPluto = pluto;
		menu.title = Sprite(Make("Title", guiCentre + new Vector3(0, 2.5f, 0), new Vector3(10, 3, 1)));
		menu.btn_start = Text("StartButton", guiCentre + new Vector3(0, -1.5f, 0), "PRESS ENTER");
		menu.planetTitle = Text("PlanetTitle", guiCentre + new Vector3(0, 1, 0), "PLUTO");
		menu.planetSubtitle = Text("PlanetSubtitle", guiCentre, "DWARF PLANET");
		menu.ludumdare = Sprite(Make("Badge", guiCentre + new Vector3(7, -4, 0), new Vector3(2, 1, 1)));
		GameObject credits = Text("TitleCredits", guiCentre + new Vector3(0, -4, 0), "");
		// The shadow is made at the credits' position shifted by (-0.05, -0.05, 0.1) and then
		// parented to the credits object.
		Text("shadow", credits.transform.position + new Vector3(-0.05f, -0.05f, 0.1f), "").transform.parent = credits.transform;
		credits.AddComponent<TitleCredits>();
		menu.credits = credits;
	}

	static void Planet(AppState level)
	{
		// This must come first because it makes the explosion prefab that the floaters, obstacles
		// and boss below all share.
		GameObject explosion = LevelStart();
		// Only Pluto gets an intro. Its LevelTitle is filled in at the end, because LevelEnd makes
		// the title last.
		PlutoIntro intro = null;
		if (level == AppState.Pluto)
		{
			intro = Make("PlutoIntro", Vector3.zero, Vector3.one).AddComponent<PlutoIntro>();
			intro.IntroText1 = Text("IntroText1", guiCentre + new Vector3(0, 1, 0), "ARISE");
			intro.IntroText2 = Text("IntroText2", guiCentre, "FLY TO THE SUN");
		}

		EnemySpawner spawner = Make("EnemySpawner", Vector3.zero, Vector3.one).AddComponent<EnemySpawner>();
		GameObject enemyBullet = EnemyBullet();
		spawner.FlatFloater = Floater("FlatFloater", new Vector3(1.5f, 0.5f, 1), explosion);
		spawner.SquareFloater = Floater("SquareFloater", Vector3.one, explosion);
		// Each obstacle's y is half its height, so its bottom sits at y 0. For example,
		// LowObstacle is 0.8 high at y 0.4 and spans 0 to 0.8, and ThinObstacle is 2 high at y 1
		// and spans 0 to 2.
		spawner.LowObstacle = Obstacle("LowObstacle", 0.4f, new Vector3(2, 0.8f, 1), explosion);
		spawner.SquareObstacle = Obstacle("SquareObstacle", 0.5f, Vector3.one, explosion);
		spawner.ThinObstacle = Obstacle("ThinObstacle", 1, new Vector3(0.3f, 2, 1), explosion);
		// The boss becomes a prefab before its tag and components are set. Engine.Attach does not
		// list or wake behaviours on a prefab, so GroundMover and BossTurret only run on an
		// instantiated copy. The tag "Boss" replaces Enemy's "Enemy", while the layer stays
		// "Enemy".
		GameObject boss = Prefab(Enemy("Boss", new Vector3(0, 1.5f, 0), Vector3.one));
		boss.tag = "Boss";
		boss.AddComponent<GroundMover>();
		BossTurret turret = boss.AddComponent<BossTurret>();
		turret.ExplosionObject = explosion;
		turret.BulletObject = enemyBullet;
		spawner.BossObject = boss;
		spawner.StarBridgeObject = StarBridge();

		// The planet level's name is shown in capitals, for example "PLUTO".
		GameObject title = LevelEnd(level.ToString().ToUpper());
		if (intro != null)
		{
			intro.LevelTitle = title;
		}
	}

	static void Bridge(AppState level)
	{
		GameObject explosion = LevelStart();
		GameObject guardian = Prefab(Enemy("Guardian", new Vector3(0, 2, 0), Vector3.one));
		guardian.AddComponent<GroundMover>();
		EnemyGuardian enemyGuardian = guardian.AddComponent<EnemyGuardian>();
		enemyGuardian.ExplosionObject = explosion;
		enemyGuardian.BulletObject = EnemyBullet();
		Make("RainbowSpawner", Vector3.zero, Vector3.one).AddComponent<RainbowSpawner>().GuardianObject = guardian;

		// The planet is a sprite 20 units across at (0, -20, 100). targetY and finalScale are
		// inspector values for RainbowPlanet.
		RainbowPlanet planet = Sprite(Make("RainbowPlanet", new Vector3(0, -20, 100), Vector3.one * 20)).AddComponent<RainbowPlanet>();
		planet.targetY = 10;
		planet.finalScale = 2;
		LevelEnd("RAINBOW BRIDGE");
	}

	/// <summary>
	/// What the planet and bridge levels share first: managers, cameras, GameManager, MathHelper
	/// and the hero; returns the explosion prefab.
	/// </summary>
	static GameObject LevelStart()
	{
		Managers();
		// The camera at z -10 sits 1.3 units behind the hero's plane at z -8.7.
		MainCamera(new Vector3(0, 1, -10)).gameObject.AddComponent<HeroCamera>();
		GuiCamera();
		// GameManager and MathHelper are added before the hero, so their Awake runs before
		// HeroController's.
		Make("GameManager", Vector3.zero, Vector3.one).AddComponent<GameManager>();
		Make("MathHelper", Vector3.zero, Vector3.one).AddComponent<MathHelper>();
		GameObject explosion = Explosion();
		Hero(explosion);
		return explosion;
	}

	/// <summary>
	/// What the levels share last: the ground, the level title (returned) and the message line.
	/// </summary>
	static GameObject LevelEnd(string levelName)
	{
		GroundTiler();
		GameObject title = LevelTitle(levelName);
		PrintOnScreen();
		return title;
	}

	static void Ending()
	{
		Managers();
		MainCamera(new Vector3(0, 0, -10));
		GuiCamera();
		GameObject sun;
		EndingSequence ending = Make("EndingSequence", Vector3.zero, Vector3.one).AddComponent<EndingSequence>();
		ending.planetPluto = SolarSystem(out sun);
		ending.sunTransform = sun.transform;
		// The air and ground explosions are two separate prefabs with the same contents.
		ending.AirExplosion = Explosion();
		ending.GroundExplosion = Explosion();
		ending.HeroAscendant = Sprite(Make("HeroAscendant", new Vector3(0, -80, 0), Vector3.one * 5));
	}

	/// <summary>
	/// The persistent managers, in every scene; each one's Awake keeps the first copy.
	/// </summary>
	static void Managers()
	{
		// Every scene makes all these managers afresh. Each Awake finds an earlier persistent copy
		// by name and destroys the new one, so only the first scene's set survives.
		Make("AppManager", Vector3.zero, Vector3.one).AddComponent<AppManager>().AllowDebugOptions = allowDebugOptions;
		Make("TimeManager", Vector3.zero, Vector3.one).AddComponent<TimeManager>();

		MusicManager music = Make("MusicManager", Vector3.zero, Vector3.one).AddComponent<MusicManager>();
		// Each song is a blank clip of 120 s: 120 × 44100 = 5,292,000 samples.
		music.IntroClip = Song("Intro");
		music.PlutoClip = Song("Pluto");
		music.NeptuneClip = Song("Neptune");
		music.UranusClip = Song("Uranus");
		music.JupiterClip = Song("Jupiter");
		music.SaturnClip = Song("Saturn");
		music.MarsClip = Song("Mars");
		music.EarthClip = Song("Earth");
		music.VenusClip = Song("Venus");
		music.MercuryClip = Song("Mercury");
		music.SunClip = Song("Sun");
		music.OutroClip = Song("Outro");
		music.RainbowClip = Song("Rainbow");
		music.TitleClip = Song("Title");

		SoundManager sound = Make("SoundManager", Vector3.zero, Vector3.one).AddComponent<SoundManager>();
		sound.AriseVoxClip = Clip("AriseVox", 2);
		sound.EnemyDieClips = new AudioClip[] { Clip("EnemyDie1", 0.5f), Clip("EnemyDie2", 0.5f) };
		sound.EnemyShootClip = Clip("EnemyShoot", 0.3f);
		sound.GuitarFartClips = new AudioClip[] { Clip("GuitarFart1", 1), Clip("GuitarFart2", 1) };
		sound.HeroFireClips = new AudioClip[] { Clip("HeroFire1", 0.3f), Clip("HeroFire2", 0.3f) };
		sound.HeroReviveClip = Clip("HeroRevive", 1.5f);
		sound.RainbowBridgeStart = Clip("RainbowBridgeStart", 3);

		ScoreManager score = Make("ScoreManager", Vector3.zero, Vector3.one).AddComponent<ScoreManager>();
		// At (-6, 4.5) from guiCentre the score sits near the top left of the GUI view. That view
		// is 10 units high and 10 × 1280 / 720 ≈ 17.8 units wide, so x -6 lies inside its ±8.9
		// range.
		score.scoreTextObject = Prefab(Text("ScoreText", guiCentre + new Vector3(-6, 4.5f, 0), ""));

		Make("KongregateManager", Vector3.zero, Vector3.one).AddComponent<KongregateManager>();
	}

	static Camera MainCamera(Vector3 position)
	{
		GameObject go = Make("Main Camera", position, Vector3.one);
		// The stub's Camera.main returns the first enabled camera on an active object with this
		// tag.
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// Orthographic, unrotated, looking at the GUI plane; its fade overlay is a prefab.
	/// </summary>
	static void GuiCamera()
	{
		GameObject go = Make("GUICamera", guiCentre + new Vector3(0, 0, -10), Vector3.one);
		go.AddComponent<Camera>().orthographicSize = 5;
		// The fade quad is 20 by 12, enough to cover the 17.8 by 10 GUI view. It sits 1 unit in
		// front of guiCentre, toward the GUI camera.
		GameObject fade = Sprite(Make("ScreenFade", guiCentre + new Vector3(0, 0, -1), new Vector3(20, 12, 1)));
		ScreenFade screenFade = fade.AddComponent<ScreenFade>();
		screenFade.WhiteMaterial = Material(Color.white);
		screenFade.BlackMaterial = Material(Color.black);
		// The fade is turned into a prefab after ScreenFade is attached. Engine.Prefab takes it
		// out of the behaviour list, and FlushAwake skips prefab objects, so the scene keeps no
		// live fade, only this original.
		go.AddComponent<GUICamera>().ScreenFadeObject = Prefab(fade);
	}

	/// <summary>
	/// The nine planets, tagged "Planet", and the Sun with its four spinning layers; returns Pluto.
	/// </summary>
	static GameObject SolarSystem(out GameObject sun)
	{
		GameObject pluto = null;
		sun = null;
		foreach (PlanetName planetName in Enum.GetValues<PlanetName>())
		{
			// Even values go right and odd values go left, 1.5 units per step. For example, value
			// 3 gives x = -1 × 3 × 1.5 = -4.5 and y = 3 % 3 - 1 = -1, while value 4 gives x 6 and
			// y 0.
			float x = ((int)planetName % 2 == 0 ? 1 : -1) * (int)planetName * 1.5f;
			// The Sun is scaled 2.5 and every other planet 5.
			GameObject planet = Make(planetName.ToString(), new Vector3(x, (int)planetName % 3 - 1, 0), Vector3.one * (planetName == PlanetName.Sun ? 2.5f : 5));
			planet.AddComponent<SolarSystemPlanet>().planetName = planetName;
			if (planetName == PlanetName.Sun)
			{
				PlanetSun layers = planet.AddComponent<PlanetSun>();
				layers.body = Sprite(Make("body", Vector3.zero, Vector3.one, planet.transform));
				layers.black = Sprite(Make("black", Vector3.zero, Vector3.one, planet.transform));
				layers.orange = Sprite(Make("orange", Vector3.zero, Vector3.one, planet.transform));
				layers.white = Sprite(Make("white", Vector3.zero, Vector3.one, planet.transform));
				sun = planet;
			}
			else
			{
				// Only the non-Sun planets get a renderer of their own and the "Planet" tag. The
				// Sun is drawn by its four child layers.
				Sprite(planet).tag = "Planet";
			}
			if (planetName == PlanetName.Pluto)
			{
				pluto = planet;
			}
		}
		// This stays null if PlanetName has no Pluto value.
		return pluto;
	}

	/// <summary>
	/// The hero: a child sprite per drawn HeroState, named after it.
	/// </summary>
	static void Hero(GameObject explosion)
	{
		// z -8.7 is the near plane from Constants, and y 1 lies within its floor and ceiling of
		// 0.5 and 1.55.
		GameObject hero = Make("Hero", new Vector3(0, 1, -8.7f), Vector3.one * 0.25f);
		hero.tag = "Player";
		hero.layer = LayerMask.NameToLayer("Hero");
		hero.AddComponent<Rigidbody>();
		hero.AddComponent<Collider>();
		// Each child is named after its HeroState. Invisible gets no child.
		foreach (HeroState state in Enum.GetValues<HeroState>())
		{
			if (state != HeroState.Invisible)
			{
				Sprite(Make(state.ToString(), Vector3.zero, Vector3.one, hero.transform));
			}
		}
		// The controller is added after its children and before its prefab fields are set; all of
		// them are in place when its Awake runs at the end of the build.
		HeroController controller = hero.AddComponent<HeroController>();

		GameObject bullet = Sprite(Make("HeroBullet", Vector3.zero, Vector3.one * 0.3f));
		bullet.layer = LayerMask.NameToLayer("HeroBullet");
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<Collider>();
		bullet.AddComponent<HeroBullet>();
		controller.HeroBulletObject = Prefab(bullet);
		controller.StartTombObject = Prefab(Sprite(Make("Tomb", Vector3.zero, new Vector3(0.4f, 0.5f, 0.2f))));
		// The spawn effect is placed at the hero's starting position, (0, 1, -8.7).
		controller.SpawnHeroEffectObject = Prefab(Sprite(Make("SpawnHeroEffect", new Vector3(0, 1, -8.7f), Vector3.one)));
		GameObject continueMenu = Text("ContinueMenu", guiCentre, "");
		continueMenu.AddComponent<ContinueMenu>();
		controller.ContinueMenuObject = Prefab(continueMenu);
	}

	/// <summary>
	/// The enemy is left live; each caller decides whether it becomes a prefab.
	/// </summary>
	static GameObject Enemy(string name, Vector3 position, Vector3 scale)
	{
		GameObject enemy = Sprite(Make(name, position, scale));
		enemy.tag = "Enemy";
		enemy.layer = LayerMask.NameToLayer("Enemy");
		enemy.AddComponent<Collider>();
		return enemy;
	}

	static GameObject Floater(string name, Vector3 scale, GameObject explosion)
	{
		GameObject floater = Enemy(name, Vector3.zero, scale);
		floater.AddComponent<EnemyFloater>().ExplosionObject = explosion;
		return Prefab(floater);
	}

	static GameObject Obstacle(string name, float y, Vector3 scale, GameObject explosion)
	{
		GameObject obstacle = Enemy(name, new Vector3(0, y, 0), scale);
		obstacle.AddComponent<GroundMover>();
		obstacle.AddComponent<EnemyObstacle>().ExplosionObject = explosion;
		return Prefab(obstacle);
	}

	static GameObject EnemyBullet()
	{
		// Each call makes a new prefab. A planet level makes one, for the boss, and a bridge level
		// makes one for the guardian.
		GameObject bullet = Sprite(Make("EnemyBullet", Vector3.zero, Vector3.one * 0.3f));
		bullet.layer = LayerMask.NameToLayer("EnemyBullet");
		bullet.AddComponent<Rigidbody>().useGravity = false;
		bullet.AddComponent<Collider>();
		bullet.AddComponent<EnemyBullet>();
		return Prefab(bullet);
	}

	/// <summary>
	/// The bridge has no collider; its rainbow children fade in once the bosses are gone.
	/// </summary>
	static GameObject StarBridge()
	{
		GameObject bridge = Sprite(Make("StarBridge", Vector3.zero, new Vector3(6, 0.2f, 1)));
		bridge.AddComponent<GroundMover>();
		GameObject[] rainbows = new GameObject[3];
		for (int i = 0; i < rainbows.Length; i++)
		{
			// The rungs sit at local y 5, 10 and 15 above the bridge, each 5 high.
			rainbows[i] = Sprite(Make("Rainbow " + i, new Vector3(0, 5 * (i + 1), 0), new Vector3(1, 5, 1), bridge.transform));
			rainbows[i].AddComponent<RainbowLadder>();
		}
		// When the bridge is instantiated, Engine.PointInside repoints this array at the copied
		// rungs, because they are children of the bridge.
		bridge.AddComponent<StarBridge>().rainbowObjects = rainbows;
		return Prefab(bridge);
	}

	/// <summary>
	/// Eight 64-pixel frames in a row, removed when played.
	/// </summary>
	static GameObject Explosion()
	{
		// The sheet is 512 pixels wide with 64-pixel frames, giving 512 / 64 = 8 frames. At 24
		// frames per second it plays in 8 / 24 ≈ 0.33 s.
		GameObject explosion = Make("Explosion", Vector3.zero, Vector3.one * 2);
		explosion.AddComponent<Renderer>().material = Material(Color.white, new Texture2D(512, 64));
		explosion.AddComponent<MeshFilter>();
		SpriteSheet sheet = explosion.AddComponent<SpriteSheet>();
		sheet.spriteWidth = 64;
		sheet.framesPerSecond = 24;
		sheet.destroyOnComplete = true;
		return Prefab(explosion);
	}

	static void GroundTiler()
	{
		GameObject tile = Make("GroundTile", Vector3.zero, new Vector3(10, 0.01f, 10));
		tile.AddComponent<Renderer>().material = Material(Color.white, new Texture2D(256, 256));
		tile.AddComponent<GroundTile>();
		Make("GroundTiler", Vector3.zero, Vector3.one).AddComponent<GroundTiler>().GroundTileObject = Prefab(tile);
	}

	static GameObject LevelTitle(string levelName)
	{
		GameObject title = Sprite(Make("LevelTitle", guiCentre, new Vector3(8, 1.5f, 1)));
		title.AddComponent<GUIPosition>().ScreenAnchor = TextAnchor.MiddleCenter;
		LevelTitle levelTitle = title.AddComponent<LevelTitle>();
		levelTitle.levelName = levelName;
		// LevelTitle and PrintOnScreen each get their own OnScreenText prefab, and both share that
		// name.
		levelTitle.OnScreenTextObject = Prefab(Text("OnScreenText", Vector3.zero, ""));
		return title;
	}

	static void PrintOnScreen()
	{
		// y -4.5 from guiCentre is 95.5, half a unit above the bottom edge of the GUI view.
		Make("PrintOnScreen", guiCentre + new Vector3(0, -4.5f, 0), Vector3.one).AddComponent<PrintOnScreen>().OnScreenTextObject = Prefab(Text("OnScreenText", Vector3.zero, ""));
	}

	static GameObject Make(string name, Vector3 position, Vector3 scale, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before position and scale so that both are local to it. With no parent
		// they are world values.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		return go;
	}

	static GameObject Sprite(GameObject go)
	{
		go.AddComponent<Renderer>();
		return go;
	}

	static GameObject Text(string name, Vector3 position, string text)
	{
		GameObject go = Sprite(Make(name, position, Vector3.one));
		// The stub's TextMesh prints a change of text only outside a build and not on prefabs, so
		// this first text is not printed while a scene is being built.
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

	static Material Material(Color color, Texture texture = null)
	{
		// A renderer given this material keeps its own copy, so changes made through one object's
		// renderer do not reach others.
		Material material = new Material();
		material.color = color;
		material.mainTexture = texture;
		return material;
	}

	static AudioClip Song(string name) { return Clip(name + "Song", 120); }

	/// <summary>
	/// The clip is mono at 44100 Hz, and the length in samples is truncated. For example, 0.3 s
	/// gives 13230 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
}
