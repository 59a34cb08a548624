/*
 * Stand-in for the ad plugin's AdvertisementHandler, which can't be had here (an ad service is not
 * rebuilt). It shows no ad: each call prints what the banner would do, and the banner's state is
 * kept in made and shown.
 */
using System;

public static class AdvertisementHandler
{
	public enum AdvSize { BANNER }
	public enum AdvOrientation { HORIZONTAL }
	public enum Position { TOP, CENTER_HORIZONTAL }
	public enum AnimationInType { SLIDE_IN_LEFT }
	public enum AnimationOutType { FADE_OUT }
	public enum LevelOfDebug { LOW }

	public static bool made, shown;

	public static void Instantiate(string unitId, AdvSize size, AdvOrientation orientation, Position vertical,
		Position horizontal, bool testing, AnimationInType animIn, AnimationOutType animOut, LevelOfDebug debug)
	{
		made = true;
		Console.WriteLine("ad banner made: " + size + " " + vertical + " " + horizontal + ", unit " + unitId);
	}

	public static void EnableAds()
	{
		shown = made;
		Console.WriteLine(made ? "ad banner shown" : "ad banner not made");
	}

	public static void DisableAds()
	{
		shown = false;
		Console.WriteLine("ad banner hidden");
	}
}
