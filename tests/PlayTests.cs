/*
 * Drives whole stages of the game through its test host and checks what the player would see: mob
 * spawning and attacks, shooting and head kills, the magazine and reload, gun swaps, bombs, the
 * bazooka's splash, losing HP, the pig's drop, the boss, rush stages, the result screen, pause and
 * tutorials. Each test starts a stage with Play and then moves time forward with Game.Wait,
 * WaitFor or Run. Extra pairs passed to Play preset named values such as upgrade levels, max HP
 * and tutorial flags. The tests then read back labels, component fields and PlayerPrefs.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class PlayTests : PlayTest
{
	[Fact]
	public void MobsSpawnOnTheTimerWalkTheirRouteAndAttack()
	{
		Play(1);
		Assert.Empty(Mobs());
		WaitFor(() => Mobs().Length > 0, 4);
		GameObject mob = Assert.Single(Mobs());
		Vector3 p = mob.transform.position;
		// The first mob must appear within 10 units of one of these three spawn points.
		Assert.Contains(new[] { new Vector2(-40, -140), new Vector2(240, -135), new Vector2(520, -140) }, s => (new Vector2(p.x, p.y) - s).magnitude < 10);
		// The first change to the 200 HP label is one mob attack, which costs 5 HP; by then the
		// mob has walked down to a y between -260 and -235.
		WaitFor(() => Text("HPLabel") != "200/200");
		Assert.Equal("195/200", Text("HPLabel"));
		Assert.InRange(mob.transform.position.y, -260, -235);
	}

	[Fact]
	public void AShotAtTheHeadKillsCountsAndEarnsGold()
	{
		Play(1);
		WaitFor(() => Mobs().Any(m => m.GetComponent<EasyMotion2D.SpriteAnimation>().playingClip == "M00idle"));
		GameObject mob = Mobs()[0];
		// Aiming 80 units times the mob's vertical scale above its origin targets the head.
		Aim(mob.transform.position.x, mob.transform.position.y + 80 * mob.transform.localScale.y);
		// Clears the print log so that only sounds from this shot are checked.
		Printed();
		Fire();
		Game.Wait(0.1f);
		// Right after the hit, HP has dropped to 9 and a blood effect has spawned; the mob only
		// reaches 0 HP a little later.
		Assert.Equal(9, mob.GetComponent<GEnemy>().m_chp);
		Assert.Contains("bloodeft(Clone)", Engine.Objects.Select(o => o.name));
		Game.Wait(0.3f);
		Assert.Equal(0, mob.GetComponent<GEnemy>().m_chp);
		Assert.Contains("sound mob1", Printed());
		// One kill, one head kill and 11 gold.
		Assert.Equal("1 1 11", Result());
		Assert.NotEqual(Quaternion.identity, GameObject.FindWithTag("Player").transform.rotation);
		// Dragging from 100,300 to 400,400 after a fresh touch puts the target at 460,-20.
		Run("lift", "touch 100 300", "wait 0.04", "drag 400 400", "wait 0.04");
		Assert.Equal(new Vector3(460, -20, 0), Guns.m_target.transform.position);
	}

	[Fact]
	public void MagazineEmptiesRaisesTheAlarmAndReloadsAndTheHandgunKeepsItsReserve()
	{
		Play(1);
		// Holding fire for one second spends 5 of the 13 rounds; three seconds empties the
		// magazine.
		Fire();
		Game.Wait(1f);
		Assert.Equal("8/13", Text("BulletLastLabel"));
		Game.Wait(2f);
		Assert.Equal("0/13", Text("BulletLastLabel"));
		WaitFor(() => Shown("ReloadAlarm"), 1);
		Assert.True(Shown("ReloadAlarm"));
		Run("lift", "wait 0.2");
		Printed();
		Run("click butReload", "wait 0.7");
		Assert.Contains("sound gun5", Printed());
		Assert.Equal("13/13", Text("BulletLastLabel"));
		// The handgun's reserve stays at 100 through the reload.
		Assert.Equal("100", Guns.m_bulletlabel.text);
	}

	[Fact]
	public void SwapCyclesThroughBoughtGunsWithTheirMagazineAndAttack()
	{
		// With Lv1 and Lv3 bought, each swap moves to the next bought gun and back to the handgun,
		// which shows no reserve label.
		Play(1, ("upgradGunLv1", 2), ("upgradGunLv3", 1));
		Run("click butW");
		Assert.Equal("36/36", Text("BulletLastLabel"));
		Assert.Equal("64", Text("BulletLabel"));
		Assert.Equal(12, define._curatk);
		Run("click butW");
		Assert.Equal("99/99", Text("BulletLastLabel"));
		Assert.Equal("1", Text("BulletLabel"));
		Assert.Equal(33, define._curatk);
		Run("click butW");
		Assert.Equal("13/13", Text("BulletLastLabel"));
		Assert.False(Shown("BulletLabel"));
		Assert.Equal(11, define._curatk);
	}

	[Fact]
	public void BombSpendsOneAndDeals500ToEveryMob()
	{
		Play(1);
		// Killing 2 mobs with a bomb leaves 1 bomb; the bodies stay in Mobs but none are alive.
		BombWhen(2);
		Assert.Equal("1", Text("BombLabel"));
		Game.Wait(0.6f);
		Assert.Empty(Alive());
		Assert.Equal(2, Mobs().Length);
	}

	[Fact]
	public void BazookaShellDamagesMobsWithin100Units()
	{
		Play(1, ("upgradGunLv4", 1));
		Run("click butW");
		Assert.Equal("20/20", Text("BulletLastLabel"));
		// The two mobs are more than 150 units apart in x, so a shell on the near one is outside
		// the 100-unit splash for the far one, which keeps 20 HP.
		WaitFor(() => Alive().Length == 2 && Mathf.Abs(Alive()[0].transform.position.x - Alive()[1].transform.position.x) > 150);
		GEnemy near = Alive()[0], far = Alive()[1];
		Aim(near.transform.position.x, near.transform.position.y);
		Fire();
		Game.Wait(0.3f);
		Assert.Equal(0, near.m_chp);
		Assert.Equal(20, far.m_chp);
	}

	[Fact]
	public void EnemyHitsLowerHpFlashAndVibrateAndZeroHpEndsInTheTitle()
	{
		// Max HP 10 makes one 5-point hit halve the gauge to 0.5, and a second hit ends the game.
		Play(1, ("mhp", 10));
		Printed();
		WaitFor(() => Text("HPLabel") != "10/10");
		Assert.Equal("5/10", Text("HPLabel"));
		Assert.Equal(0.5f, Game.Find("HPGauge").GetComponent<UISlider>().sliderValue);
		Assert.Contains("vibrate", Printed());
		WaitFor(() => Shown("flash_red"), 0.5f);
		Assert.True(Shown("flash_red"));
		WaitFor(() => Shown("gameover"));
		Assert.Equal("0/10", Text("HPLabel"));
		Game.Wait(3.6f);
		// 3.6 seconds after game over the title scene is loaded.
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void HeadKillsBringThePigWhoseDropGivesItsReward()
	{
		Play(1);
		WaitFor(() => Alive().Length == 3);
		GEnemy mob = Alive()[0];
		Aim(mob.transform.position.x, mob.transform.position.y + 80 * mob.transform.localScale.y);
		Fire();
		WaitFor(() => mob.m_chp == 0, 3);
		Run("lift");
		WaitFor(() => Shown("pig"), 3);
		Run("click butBomb", "wait 0.6", "click butBomb", "wait 0.6");
		GameObject item = Engine.Objects.Single(o => o.name.StartsWith("item"));
		// The fifth character of the item's name is a digit giving the drop kind.
		int kind = item.name[4] - '0';
		Game.Wait(1.4f);
		Assert.False(Shown(item.name));
		// Kinds 0 to 2 set the reserve to 130, 150 or 200; kinds 3 to 6 give 100, 200, 500 or 1000
		// gold plus the 12 from the head kill and 30 from the pig, so kind 4 ends in 242; any
		// other kind refills HP.
		if (kind <= 2) Assert.Equal(new[] { 130, 150, 200 }[kind].ToString(), Guns.m_bulletlabel.text);
		else if (kind <= 6) Assert.EndsWith(" " + (new[] { 100, 200, 500, 1000 }[kind - 3] + 12 + 30), Result());
		else Assert.Equal("200/200", Text("HPLabel"));
	}

	[Fact]
	public void BossComesWithTargetsAndItsDeathClearsTheStage()
	{
		// Huge max HP keeps the player alive through the boss fight.
		Play(10, ("mhp", 100000));
		Game.Wait(3.1f);
		GEnemy boss = Alive().Single(e => e.m_bosstype == 1);
		Run("click butBomb", "wait 0.6");
		// One bomb costs 500 of the boss's HP, which leaves 220 × 1.27 = 279 after the int cast.
		Assert.Equal((int)(220 * 1.27f), boss.m_chp);
		WaitFor(() => Shown("bosstargeting"), 8);
		Game.Wait(3.1f);
		Assert.False(Shown("bosstargeting"));
		Assert.Equal("M06attack1", boss.GetComponent<EasyMotion2D.SpriteAnimation>().playingClip);
		// The boss's attack1 clip plays while its six targets are shot down.
		ShootBossTargets(boss, 6);
		Assert.Equal(0, boss.m_chp);
		WaitFor(() => Shown("PanelResult"), 15);
		Assert.True(Shown("PanelResult"));
	}

	[Fact]
	public void AnEmptiedRushStageWarnsAndSpawnsItsRushRowForHalfGold()
	{
		Play(5);
		BombWhen(6);
		WaitFor(() => Shown("warning"), 5);
		Assert.Contains("sound play8", Printed());
		Game.Wait(2.1f);
		BombWhen(7, 10);
		WaitFor(() => Shown("PanelResult"), 10);
		// Thirteen kills with no head kills earn 114 gold; the rush row pays half gold.
		Assert.Equal("13 0 114", Text("Kills") + " " + Text("HeadKills") + " " + Text("Gold"));
	}

	[Fact]
	public void ClearShowsTheResultAndClosingPaysUnlocksSavesAndReturnsToLobby()
	{
		Play(1);
		BombWhen(5);
		WaitFor(() => Shown("anim_clear"), 5);
		Assert.False(Shown("PanelResult"));
		Game.Wait(2.1f);
		// Gold is 10 per kill, and the numbers show only once the clear animation ends, about 2
		// seconds later.
		Assert.Equal("5 0 50", Text("Kills") + " " + Text("HeadKills") + " " + Text("Gold"));
		Run("click butCloseResult", "wait 1.6");
		Assert.Equal(2, Engine.level);
		Assert.Equal(50, PlayerPrefs.GetInt("coin", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("stageno", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("bombcount", 0));
	}

	[Fact]
	public void PauseFreezesShowsOptionsResumesAndGoesToTitle()
	{
		Play(1);
		Game.Wait(3.2f);
		Run("click butPause");
		Assert.True(Shown("PanelPause"));
		// The mob's position is unchanged after a second of pause, which shows that time is
		// frozen.
		Vector3 before = Mobs()[0].transform.position;
		Run("wait 1", "click butSound");
		Assert.Equal(before, Mobs()[0].transform.position);
		Assert.Equal(0, PlayerPrefs.GetInt("enablesound", 1));
		Run("click butResumeGame", "wait 0.5");
		Assert.False(Shown("PanelPause"));
		Assert.NotEqual(before, Mobs()[0].transform.position);
		Run("click butPause", "click butGoTitle", "wait 1.6");
		Assert.Equal(1, Engine.level);
	}

	[Fact]
	public void TutorialsShowOnceAndClosingMarksThemSeen()
	{
		// Tutorial flags at 0 make the tutorial show with timeScale 0 until it is closed.
		Play(1, ("tutorial0", 0), ("tutorial1", 0));
		Assert.True(Shown("butTutorial0"));
		Assert.Equal(0f, Time.timeScale);
		Run("click butTutorial0");
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial0", 0));
		Assert.Equal(1f, Time.timeScale);
		Fire();
		WaitFor(() => Shown("butTutorial1"), 5);
		Run("lift", "click butTutorial1");
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial1", 0));

		// A second Play in the same test starts over, with Lv2 bought, to bring up the third
		// tutorial.
		Play(1, ("tutorial2", 0), ("upgradGunLv2", 1));
		Assert.True(Shown("butTutorial2"));
		Run("click butTutorial2");
		Assert.False(Shown("butTutorial2"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial2", 0));
	}
}
