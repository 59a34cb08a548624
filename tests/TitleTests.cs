/*
 * Checks the scenes outside play: the logo's timed fade to the title, the ending's return, the
 * touch that reveals the main panel, the option toggles and their saved state, reset, help and
 * starting a game. Tests load a scene by number with Game.Start and advance time with Game.Wait or
 * Run.
 */
using Host;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void LogoPlaysSetsResolutionAndFadesToTitle()
	{
		Game.Start(0);
		Game.Wait(0.1f);
		Assert.Contains("sound logo0", Printed());
		Assert.True(Screen.fullScreen);
		Assert.Equal(new Vector3(2, 2, 1), Game.Find("PanelLogo").transform.localScale);
		// The logo holds scene 0 for about 5.4 seconds; the fade to scene 1 has finished by 5.7.
		Game.Wait(5.3f);
		Assert.Equal(0, Engine.level);
		Game.Wait(0.3f);
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void EndingFadesBackToTitle()
	{
		// The ending stays in scene 4 for 8.5 seconds before it fades to the title.
		Game.Start(4);
		Game.Wait(8.4f);
		Assert.Equal(4, Engine.level);
		Game.Wait(0.3f);
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void TouchShowsMainPanelWithStartAndOption()
	{
		Game.Start(1);
		Game.Wait(0.1f);
		Assert.False(Shown("butStartGame"));
		Run("touch 300 300", "wait 0.1");
		Assert.False(Shown("PressAnyKey"));
		Assert.True(Shown("butStartGame") && Shown("butOption"));
		Assert.Contains("sound title0", Printed());
	}

	/// <summary>
	/// Lifting the first touch before the click keeps it from counting as a second tap.
	/// </summary>
	static void OpenOptions()
	{
		Game.Start(1);
		Run("touch 300 300", "wait 0.1", "lift", "wait 0.1", "click butOption", "wait 0.1");
	}

	[Fact]
	public void OptionTogglesApplyAtOnceAreSavedAndComeBack()
	{
		OpenOptions();
		Assert.True(Shown("PanelOption"));
		Assert.False(Shown("PanelMain"));
		Printed();
		// Turning off music pauses the title music right away, and sound and vibration turn off
		// with it.
		Run("click butMusic", "click butVibrate", "click butSound");
		Assert.Contains("music pause title_bgm", Printed());
		Assert.False(define._enablemusic || define._enablesound);
		Assert.Equal(0, define._viarate);
		Assert.Equal(0, PlayerPrefs.GetInt("enablesound", 1));

		// Restarting the title checks that the saved off states come back on the checkboxes.
		OpenOptions();
		Assert.False(Game.Find("butMusic").GetComponent<UICheckbox>().isChecked);
		Assert.False(Game.Find("butVibrate").GetComponent<UICheckbox>().isChecked);
		Run("click butBackOption");
		Assert.True(Shown("PanelMain"));
		Assert.False(Shown("PanelOption"));
	}

	[Fact]
	public void ResetYesRestoresStartingProgressAndNoKeepsIt()
	{
		PlayerPrefs.SetInt("coin", 700);
		PlayerPrefs.SetInt("upgradGunLv2", 3);
		// Reloads the define fields from PlayerPrefs so that the preset coin and upgrade level
		// take effect.
		define.Instance.read_information();
		OpenOptions();
		Run("click butReset");
		Assert.True(Shown("PanelReset"));
		Run("click butResetNO");
		Assert.Equal(700, define._coin);
		Assert.True(Shown("PanelMain"));

		Run("click butOption", "click butReset", "click butResetYES");
		Assert.Equal(0, PlayerPrefs.GetInt("coin", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("upgradGunLv2", -1));
		// Reset sets coin and gun upgrades to 0 and unlocks stage upgrade 3 at level 1.
		Assert.Equal(1, PlayerPrefs.GetInt("upgradStateLv3", -1));
		Assert.True(Shown("PanelMain"));
	}

	[Fact]
	public void HelpReturnsToMainOnATouchAfterHalfASecond()
	{
		OpenOptions();
		Run("click butHelp");
		Assert.True(Shown("PanelTutorial"));
		// A touch only closes help once the panel has been open for half a second; at 0.3 it stays
		// open and at 0.6 it is gone.
		Run("touch 300 300", "wait 0.3");
		Assert.True(Shown("PanelTutorial"));
		Run("wait 0.3");
		Assert.False(Shown("PanelTutorial"));
		Assert.True(Shown("PanelMain"));
	}

	[Fact]
	public void StartFadesToLobbyAndButtonsWaitForTheFade()
	{
		Game.Start(1);
		// Clicks made while the start fade runs are ignored, so the option panel never opens.
		Run("touch 300 300", "wait 0.1", "lift", "click butStartGame", "click butOption");
		Assert.False(Shown("PanelOption"));
		Game.Wait(1.6f);
		Assert.Equal(2, Engine.level);
	}
}
