/*
 * Shared by the play tests: a stage started from the lobby, the mobs on the field, and aiming and
 * firing with fingers as a player does.
 */
using System;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;

public abstract class PlayTest : GameTest
{
	/// <summary>Starts the given stage from the lobby with saved values set first (tutorials seen unless set).</summary>
	protected static void Play(int stage, params (string key, int value)[] saved)
	{
		PlayerPrefs.SetInt("stageno", stage - 1);
		foreach (string seen in new[] { "tutorial0", "tutorial1", "tutorial2" }) PlayerPrefs.SetInt(seen, 1);
		foreach (var s in saved) PlayerPrefs.SetInt(s.key, s.value);
		Game.Start(2);
		Run("wait 0.1", "click butStartBattle", "wait 3.1");
	}

	protected static GGuns Guns { get { return GameObject.FindWithTag("Player").GetComponent<GGuns>(); } }

	protected static GameObject[] Mobs() { return GameObject.FindGameObjectsWithTag("Mob"); }

	protected static GEnemy[] Alive() { return Mobs().Select(m => m.GetComponent<GEnemy>()).Where(e => e != null && e.m_chp > 0).ToArray(); }

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	protected static void WaitFor(Func<bool> condition, float seconds = 30)
	{
		for (int i = 0; i < seconds * Game.FramesPerSecond && !condition(); i++) Game.Wait(1f / Game.FramesPerSecond);
	}

	/// <summary>A finger down on the left moves the reticle (twice the finger's move) onto x,y.</summary>
	protected static void Aim(float x, float y)
	{
		Vector3 t = Guns.m_target.transform.position;
		Run("touch 100 300", "wait 0.04", string.Format(CultureInfo.InvariantCulture, "drag {0} {1}", (x - t.x) / 2, (y - t.y) / 2), "wait 0.04");
	}

	/// <summary>Once that many mobs are on the field, a bomb.</summary>
	protected static void BombWhen(int mobs, float seconds = 40)
	{
		WaitFor(() => Mobs().Length == mobs, seconds);
		Run("click butBomb");
	}

	/// <summary>Shoots each target the boss raises, at most the given number of them, until it dies.</summary>
	protected static void ShootBossTargets(GEnemy boss, int targets)
	{
		for (int i = 0; i < targets && boss.m_chp > 0; i++)
		{
			WaitFor(() => Shown("bosstargeting") || boss.m_chp == 0, 10);
			if (boss.m_chp == 0) break;
			Vector3 t = Game.Find("bosstargeting").transform.position;
			Aim(t.x, t.y);
			Fire();
			WaitFor(() => !Shown("bosstargeting"), 3);
			Run("lift", "wait 0.1", "click butReload", "wait 0.7");
		}
	}

	/// <summary>Holds a finger on the fire area and presses the fire button.</summary>
	protected static void Fire() { Run("touch 800 50", "click ButtonShootGun"); }

	/// <summary>The result panel's figures, read as the clear animation's end event shows them.</summary>
	protected static string Result()
	{
		GameObject.FindWithTag("GameRuns").SendMessage("set_clear");
		return Text("Kills") + " " + Text("HeadKills") + " " + Text("Gold");
	}
}
