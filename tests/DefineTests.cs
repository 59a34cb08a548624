using Host;
using UnityEngine;
using Xunit;

public class DefineTests : GameTest
{
	[Fact]
	public void OptionsAreSavedAndReadBack()
	{
		Game.Start(0);
		define._enablemusic = false;
		define._enablesound = true;
		define._viarate = 0;
		define.Instance.save_option();
		define._enablemusic = define._enablesound = true;
		define._viarate = 1;

		define.Instance.read_option();

		Assert.False(define._enablemusic);
		Assert.True(define._enablesound);
		Assert.Equal(0, define._viarate);
		Assert.Equal(0, PlayerPrefs.GetInt("enablemusic", 1));
	}
}
