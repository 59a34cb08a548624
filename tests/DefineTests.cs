/*
 * Checks that the define singleton saves and reads back options and progress, and checks its
 * starting values, its route data and its texture drawing. Also checks that SaveData, UIViewport
 * and DebugText work on top of it. Each test starts from what the GameTest constructor leaves: no
 * saved prefs, a reset engine, and options and information already read.
 */
using EasyMotion2D;
using Host;
using UnityEngine;
using Xunit;

public class DefineTests : GameTest
{
	[Fact]
	public void OptionsAndProgressAreSavedAndReadBack()
	{
		define._enablemusic = false;
		define._viarate = 0;
		define._coin = 4321;
		define._upgradGunLv[3] = 7;
		define._upgradStateLv[2] = 3;
		define.Instance.save_option();
		define.Instance.save_information();
		// Overwriting memory with other values means the asserts below pass only if the read calls
		// take them from what was saved.
		define._enablemusic = true;
		define._viarate = 1;
		define._coin = 0;
		define._upgradGunLv[3] = define._upgradStateLv[2] = 0;

		define.Instance.read_option();
		define.Instance.read_information();

		Assert.False(define._enablemusic);
		Assert.Equal(0, define._viarate);
		Assert.Equal(4321, define._coin);
		Assert.Equal(7, define._upgradGunLv[3]);
		Assert.Equal(3, define._upgradStateLv[2]);
	}

	[Fact]
	public void ReadingNothingSavedGivesTheStartingValues()
	{
		// These hold only because the GameTest constructor read options and information while
		// nothing was saved.
		Assert.True(define._enablesound && define._enablemusic);
		Assert.Equal(1, define._viarate);
		Assert.Equal(200, define._mhp);
		Assert.Equal(2, define._bombcount);
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, define._upgradGunLv);
		Assert.Equal(new[] { 1, 1, 1, 1 }, define._upgradStateLv);
	}

	[Fact]
	public void RoutesAreReadFromLandscapeData()
	{
		define.Instance.read_move_partten(0);
		for (int route = 0; route < 3; route++)
			for (int set = 0; set < 4; set++)
			{
				Assert.NotEmpty(define.Instance.m_partten[route, set]);
				// Every point of all twelve route lists, three routes by four sets, lies between y
				// -260 and -135.
				Assert.All(define.Instance.m_partten[route, set], p => Assert.InRange(p.y, -260f, -135f));
			}
		Assert.Equal(new Vector2(-40, -140), define.Instance.m_partten[0, 0][0]);
		Assert.Equal(3, define.Instance.m_partten[2, 3].Count);
	}

	[Fact]
	public void DrawTextureWithTexCoordsPassesTheBottomOriginRectangle()
	{
		define.Instance.DrawTextureWithTexCoords(new Texture(), 10, 20, 64, 64, 0, 0, 64, 64, 256, 256);
		// The screen rectangle passes through unchanged, while the texture rectangle is normalised
		// with its origin at the bottom: 64/256 gives 0.25 for width and height, and y is 1 - (0 +
		// 64)/256 = 0.75.
		Assert.Equal(new Rect(10, 20, 64, 64), GUI.drawnPosition);
		Assert.Equal(new Rect(0, 0.75f, 0.25f, 0.25f), GUI.drawnTexCoords);
	}

	[Fact]
	public void SaveDataWritesProgressAndLoadReadsItBack()
	{
		define._coin = 999;
		define._stageno = 12;
		define._upgradGunLv[1] = 4;
		new SaveData().Save();
		define._coin = define._stageno = 0;
		// Replacing the whole array leaves entry 1 at zero unless Load writes it back.
		define._upgradGunLv = new int[5];

		new SaveData().Load();

		Assert.Equal(999, define._coin);
		Assert.Equal(12, define._stageno);
		Assert.Equal(4, define._upgradGunLv[1]);
	}

	[Fact]
	public void ViewportFitsItsCameraToTheMarkers()
	{
		Camera source = new GameObject("Source").AddComponent<Camera>();
		source.orthographicSize = 320;
		Transform topLeft = new GameObject("TopLeft").transform, bottomRight = new GameObject("BottomRight").transform;
		topLeft.position = new Vector3(-240, 160, 0);
		bottomRight.position = new Vector3(240, -160, 0);
		GameObject go = new GameObject("Viewport");
		Camera camera = go.AddComponent<Camera>();
		UIViewport viewport = go.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = topLeft;
		viewport.bottomRight = bottomRight;

		// Vertically the markers span 320 of the source camera's 640 units (twice orthographicSize
		// 320), and the bottom marker at -160 sits 160 above the view's -320 edge, which gives
		// height 0.5 and y 0.25.
		Game.Wait(0.1f);

		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), camera.rect);
		Assert.Equal(0.5f, camera.orthographicSize);
	}

	[Fact]
	public void DebugTextShowsWhatSetTextSends()
	{
		GameObject go = new GameObject("Debug");
		BitmapFontTextRenderer text = go.AddComponent<BitmapFontTextRenderer>();
		go.AddComponent<DebugText>();
		Game.Wait(0.1f);
		go.SendMessage("setText", "hp 120");
		Assert.Equal("hp 120", text.text);
	}
}
