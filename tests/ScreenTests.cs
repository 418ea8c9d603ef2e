/*
 * Checks what shows on the screen: the debug log line, where the level title sits for each anchor,
 * how the GUI camera maps between pixels and world space, screen fades, planet depths, the sun's
 * spinning layers, the title credits and sprite sheet frames. The base class sets the screen to
 * 1280 by 720, and the tests treat the GUI view as 10 units tall and centred at height 100, so
 * half the width is 5 × 1280 / 720 ≈ 8.89 and one unit is 72 pixels.
 */
using System;
using UnityEngine;
using Xunit;

public class ScreenTests : HostTest
{
	static string MessageLine()
	{
		// Reads the text of PrintOnScreen's child named Text, which is where the log is shown.
		return PrintOnScreen.Instance.transform.Find("Text").GetComponent<TextMesh>().text;
	}

	static Vector3 Place(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	[Fact]
	public void WithDebugTheLogShowsNewestFirstAndZeroClearsIt()
	{
		Start("Pluto", true);
		// The message has no receiver, so the engine logs a warning line. The newest entry comes
		// first, and each entry ends with a newline.
		Do("wait 2.1", "send PlutoIntro NoSuchMethod");
		Debug.Log("second");
		Assert.Equal("second\nSendMessage NoSuchMethod has no receiver!\n", MessageLine());

		// Key 0 empties the log.
		Do("press Alpha0");
		Assert.Equal("", MessageLine());
	}

	[Fact]
	public void WithoutDebugTheLineStaysEmpty()
	{
		Start("Pluto");
		Do("wait 2.1", "send PlutoIntro NoSuchMethod");
		Assert.Equal("", MessageLine());
	}

	[Fact]
	public void TheLogStartsAgainPastTwoThousandCharacters()
	{
		Start("Pluto", true);
		Do("wait 2.1");
		// 2000 characters followed by one more entry pass the limit, so the log starts again with
		// the new entry and a reset note.
		Debug.Log(new string('a', 2000));
		Debug.Log("next");
		Assert.Equal("next\n(buffer reset)", MessageLine());
	}

	[Fact]
	public void TheLevelTitleShowsInTheMiddleThenMovesToTheTop()
	{
		Start("Neptune");
		Do("wait 0.1");
		Assert.Equal(new Vector3(0, 100, 0).ToString(), Place("LevelTitle").ToString());
		Do("wait 3");
		Assert.Equal(new Vector3(0, 102.75f, 0).ToString(), Place("LevelTitle").ToString());
	}

	[Theory]
	[InlineData(TextAnchor.UpperLeft, -1, 1)]
	[InlineData(TextAnchor.UpperCenter, 0, 1)]
	[InlineData(TextAnchor.UpperRight, 1, 1)]
	[InlineData(TextAnchor.MiddleLeft, -1, 0)]
	[InlineData(TextAnchor.MiddleCenter, 0, 0)]
	[InlineData(TextAnchor.MiddleRight, 1, 0)]
	[InlineData(TextAnchor.LowerLeft, -1, -1)]
	[InlineData(TextAnchor.LowerCenter, 0, -1)]
	[InlineData(TextAnchor.LowerRight, 1, -1)]
	public void EachAnchorPlacesTheTitleInsideTheScreenEdge(TextAnchor anchor, int x, int y)
	{
		Start("Neptune");
		Do("wait 0.1");
		GameObject.Find("LevelTitle").GetComponent<GUIPosition>().SetPosition(anchor);

		// The title measures 8 by 1.5 units (see the rect below), so an anchor puts its edge on
		// the screen edge. For example, UpperRight gives (8.89 − 4, 100 + 4.25) = (4.89, 104.25).
		float halfWidth = 5f * 1280 / 720;
		Assert.Equal(x * (halfWidth - 4), Place("LevelTitle").x, 3);
		Assert.Equal(100 + y * (5 - 0.75f), Place("LevelTitle").y, 3);
	}

	[Fact]
	public void TheGuiCameraMapsScreenPointsBoundsAndTouches()
	{
		Start("Neptune");
		GUICamera gui = GUICamera.Instance;
		// Pixel (0, 0) is the top-left corner: x −8.89 and y 100 + 5.
		Assert.Equal(new Vector3(-5f * 1280 / 720, 105, 0).ToString(), gui.GetScreenPosition(0, 0).ToString());

		// At 72 pixels to the unit, the rect 576 by 108 is 8 by 1.5 units, and 352 + 288 = 640 and
		// 306 + 54 = 360 put it in the centre.
		Rect rect = gui.BoundsToScreenRect(GameObject.Find("LevelTitle").renderer.bounds);
		Assert.Equal(new[] { 352f, 306, 576, 108 }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Math.Abs(a - b) < 0.01f);

		GameObject button = null;
		Engine.Build(() =>
		{
			button = new GameObject("Button");
			button.transform.position = new Vector3(2, 100, 0);
			button.AddComponent<Collider>();
		});
		// 2 units right of centre is 640 + 2 × 72 = 784 pixels, which hits the button at x 2; the
		// centre pixel hits nothing.
		Assert.Same(button, gui.GetTouchedObject(new Vector2(640 + 2 * 720 / 10f, 360)));
		Assert.Null(gui.GetTouchedObject(new Vector2(640, 360)));
	}

	[Fact]
	public void AFadeReplacesTheLastOverlayAndAFadeToClearRemovesItself()
	{
		Start("Title");
		// A white fade over one second has alpha near 0.5 at half time and blue at 1, then alpha 1
		// at the end.
		GUICamera.Instance.FadeToWhite(1);
		Do("wait 0.5");
		Renderer fade = GameObject.Find("ScreenFade(Clone)").renderer;
		Assert.Equal(0.5f, fade.material.color.a, 1);
		Assert.Equal(1f, fade.material.color.b);
		Do("wait 0.6");
		Assert.Equal(1f, fade.material.color.a);

		// The fade to clear replaces the white overlay, so only one ScreenFade exists, and once
		// clear it removes itself.
		GUICamera.Instance.FadeFromBlackToClear(1);
		Do("wait 0.5");
		Renderer clearing = Assert.Single(UnityEngine.Object.FindObjectsOfType<ScreenFade>()).renderer;
		Assert.Equal(0.5f, clearing.material.color.a, 1);
		Assert.Equal(0f, clearing.material.color.b);
		Do("wait 0.6");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ScreenFade>());
	}

	[Fact]
	public void PlanetsSitInDepthOrderAndTheSunsLayersSpin()
	{
		Start("Title");
		foreach (PlanetName planet in Enum.GetValues<PlanetName>())
		{
			// The sun sits at depth 0 and each other planet at −50 − 100 × its enum value; for
			// example, value 2 gives −250.
			Assert.Equal(planet == PlanetName.Sun ? 0 : -50 - 100 * (int)planet, Place(planet.ToString()).z);
		}

		Do("wait 1");
		PlanetSun sun = GameObject.Find("Sun").GetComponent<PlanetSun>();
		GameObject[] layers = { sun.body, sun.black, sun.orange, sun.white };
		// The angle of each layer's up vector from straight up, taken counterclockwise as
		// positive, is 1, −1, 2 and 4 degrees after one second.
		float[] degrees = { 1, -1, 2, 4 };
		for (int i = 0; i < layers.Length; i++)
		{
			Vector3 up = layers[i].transform.up;
			Assert.Equal(degrees[i], (float)(Math.Atan2(-up.x, up.y) * 180 / Math.PI), 2);
		}
	}

	[Fact]
	public void CreditsTurnEveryThreeSecondsFromTheSecond()
	{
		Start("Title");
		// Four credit texts show within 12.1 seconds; the third word of each line is the heading
		// checked.
		Do("wait 12.1");
		Assert.Equal(new[] { "MUSIC", "SOUND", "VOICE", "GAME" }, lines.FindAll(l => l.StartsWith("text: TitleCredits:")).ConvertAll(l => l.Split(' ')[2]));
	}

	static SpriteSheet Sheet(bool loop, bool destroy, float framesPerSecond)
	{
		SpriteSheet sheet = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("Sheet");
			// A texture 512 wide with sprites 64 wide holds 8 frames in one row.
			go.AddComponent<Renderer>().material.mainTexture = new Texture2D(512, 64);
			go.AddComponent<MeshFilter>();
			sheet = go.AddComponent<SpriteSheet>();
			sheet.spriteWidth = 64;
			sheet.framesPerSecond = framesPerSecond;
			sheet.isLoop = loop;
			sheet.destroyOnComplete = destroy;
		});
		return sheet;
	}

	[Fact]
	public void SpriteSheetsStepFramesThenHoldLoopOrGo()
	{
		Start("Title");
		SpriteSheet hold = Sheet(false, false, 8);
		SpriteSheet loop = Sheet(true, false, 8);
		SpriteSheet gone = Sheet(false, true, 8);
		SpriteSheet slow = Sheet(false, false, 0);

		hold.SetSpriteXY(3, 0);
		Vector2[] uv = hold.GetComponent<MeshFilter>().mesh.uv;
		// Frame 3 spans 3 × 64 / 512 = 0.375 to 0.5 of the texture's width, at full height.
		Assert.Equal("0.375,0 0.5,1 0.5,0 0.375,1", string.Join(" ", Array.ConvertAll(uv, u => u.x + "," + u.y)));

		// At 8 frames a second, 1.1 seconds is 8.8 frames, enough to pass all 8: the one-shot
		// sheet holds frame 7, the looping sheet is back at 0, and the self-destroying sheet is
		// gone.
		Do("wait 1.1");
		Assert.Equal(7, hold.currentFrame);
		Assert.True(hold.isFinished);
		Assert.Equal(0, loop.currentFrame);
		Assert.True(loop.isFinished);
		Assert.False(gone);
		Assert.Equal(1, slow.currentFrame);
		Do("wait 1");
		Assert.Equal(7, hold.currentFrame);
		Assert.Equal(7, loop.currentFrame);
	}
}
