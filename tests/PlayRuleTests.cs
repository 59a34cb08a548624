/*
 * Plays stages through PlayTest's helpers to check shot rules. Only the lowest-z mob takes a hit,
 * the mob05 type is hurt only by shots aimed high on it, and closing the result of stage 100 leads
 * to level 4.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class PlayRuleTests : PlayTest
{
	[Fact]
	public void OfTwoHitsInAFrameOnlyTheFrontMobTakesTheShot()
	{
		Play(1);
		WaitFor(() => Alive().Length == 2 && Alive()[0].transform.position.z != Alive()[1].transform.position.z);
		GEnemy[] mobs = Alive().OrderBy(e => e.transform.position.z).ToArray();
		define.Instance.m_hiteds.Add(mobs[1]);
		// Added back to front so the outcome cannot come from list order: the lowest-z mob drops
		// to 9 while the other keeps 20.
		define.Instance.m_hiteds.Add(mobs[0]);
		Game.Wait(0.04f);
		Assert.Equal(9, mobs[0].m_chp);
		Assert.Equal(20, mobs[1].m_chp);
	}

	[Fact]
	public void TheHelmetMobIsHurtOnlyByHeadHits()
	{
		Play(41, ("mhp", 100000));
		WaitFor(() => Alive().Any(e => e.name.StartsWith("mob05") && e.GetComponent<EasyMotion2D.SpriteAnimation>().playingClip == "M05idle"), 60);
		GEnemy mob = Alive().First(e => e.name.StartsWith("mob05"));
		int hp = mob.m_chp;
		float x = mob.transform.position.x, y = mob.transform.position.y, scale = mob.transform.localScale.y;
		// Offsets are scaled by the mob's height scale, so 30 units up does no damage, while 80
		// units up does.
		Aim(x, y + 30 * scale);
		Fire();
		Game.Wait(0.5f);
		Assert.Equal(hp, mob.m_chp);
		Run("lift", "wait 0.1");
		Aim(x, y + 80 * scale);
		Fire();
		Game.Wait(0.5f);
		Assert.True(mob.m_chp < hp);
	}

	[Fact]
	public void ClosingTheResultAfterTheLastStageGoesToTheEnding()
	{
		Play(100, ("mhp", 100000));
		WaitFor(() => Alive().Any(e => e.m_bosstype == 1), 10);
		ShootBossTargets(Alive().Single(e => e.m_bosstype == 1), 20);
		WaitFor(() => Shown("PanelResult"), 15);
		Run("click butCloseResult", "wait 1.6");
		Assert.Equal(4, Engine.level);
		Assert.Equal(99, PlayerPrefs.GetInt("stageno", 0));
	}
}
