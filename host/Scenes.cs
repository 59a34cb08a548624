/*
 * Unity's part: the five levels as their scenes would hold them, and the prefabs the scripts load,
 * built from the project's own classes on the stand-ins. Art and sound are blank: clips and audio
 * clips carry names and timings only.
 */
using System.Linq;
using EasyMotion2D;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			// Frame calls LevelBuilder inside Engine.Build, so Awake on the level's scripts waits
			// until the whole builder has run. The fields set below, after AddComponent, are
			// therefore in place when Awake sees them.
			Engine.LevelBuilder = Build;
			// RegisterPrefab takes each prefab out of the scene and marks it an asset, so its
			// scripts never wake; only instantiated copies run.
			Prefabs();
		}

		static void Build(int level)
		{
			// Only levels 0 to 4 exist; any other number builds an empty scene.
			switch (level)
			{
				case 0: Logo(); break;
				case 1: Title(); break;
				case 2: Lobby(); break;
				case 3: Play(); break;
				case 4: Ending(); break;
			}
		}

		static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name) { tag = tag };
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		static T With<T>(string name, GameObject parent = null) where T : Component, new()
		{
			return Obj(name, parent).AddComponent<T>();
		}

		static AudioClip[] Sounds(string prefix, int count)
		{
			// Names only: Sounds("lobby", 6) gives clips lobby0 to lobby5.
			return Enumerable.Range(0, count).Select(i => new AudioClip(prefix + i)).ToArray();
		}

		static AudioSource Music(string clip)
		{
			// Each level's music is its own root object named BGM, and playing it prints its
			// clip's name, such as title_bgm.
			AudioSource source = With<AudioSource>("BGM");
			source.clip = new AudioClip(clip);
			return source;
		}

		static UIPanel Panel(string name, bool shown = true)
		{
			UIPanel panel = With<UIPanel>(name);
			// Only the panel's own flag is set here, since it has no children yet; children added
			// later keep their own flags on.
			panel.gameObject.SetActiveRecursively(shown);
			return panel;
		}

		static UILabel Label(string name, GameObject parent, string text = "")
		{
			UILabel label = With<UILabel>(name, parent);
			label.text = text;
			return label;
		}

		/// <summary>A button with the scene's button script; a check button also carries a UICheckbox.</summary>
		static UIImageButton Button<T>(string name, Component parent, bool check = false) where T : MonoBehaviour, new()
		{
			UIImageButton button = With<UIImageButton>(name, parent.gameObject);
			// UICheckbox is added before the script T, so a click reaches the checkbox first: it
			// flips and sends OnActivate before T's OnClick runs.
			if (check) button.gameObject.AddComponent<UICheckbox>();
			T script = button.gameObject.AddComponent<T>();
			// T must have a public field m_ischeckbutton. Setting it after AddComponent is early
			// enough, because Awake is held back until the level is built.
			if (check) typeof(T).GetField("m_ischeckbutton").SetValue(script, true);
			return button;
		}

		static SpriteAnimationEvent At(float time, string function) { return new SpriteAnimationEvent(time, function); }

		static SpriteAnimationClip Clip(string name, float length, params SpriteAnimationEvent[] events)
		{
			// A Clip plays once and holds at its end, while a Loop wraps; SpriteAnimation plays
			// the first clip it is given at Start.
			return new SpriteAnimationClip(name, length, false, events);
		}

		static SpriteAnimationClip Loop(string name, float length) { return new SpriteAnimationClip(name, length, true); }

		static SpriteAnimation Animated(GameObject go, params SpriteAnimationClip[] clips)
		{
			SpriteAnimation anim = go.AddComponent<SpriteAnimation>();
			anim.clips = clips;
			return anim;
		}

		static void Logo()
		{
			GameLogo logo = With<GameLogo>("GameLogo");
			logo.gameObject.AddComponent<AudioSource>();
			logo.m_snd = Sounds("logo", 1);
			logo.m_panel = Panel("PanelLogo");
		}

		static void Title()
		{
			// Tagged so that FindWithTag("GameTitle") returns it; Obj itself accepts any tag
			// string.
			GameObject go = Obj("GameTitle", null, "GameTitle");
			go.AddComponent<AudioSource>();
			GameTitle title = go.AddComponent<GameTitle>();
			title.m_snd = Sounds("title", 2);
			title.m_bgm = Music("title_bgm");

			title.m_panel_main = Panel("PanelMain");
			title.m_subject = Obj("Subject");
			title.m_pressanykey = Obj("PressAnyKey");
			title.m_startgame = Button<GameTitleButton>("butStartGame", title.m_panel_main);
			title.m_option = Button<GameTitleButton>("butOption", title.m_panel_main);

			UIPanel option = title.m_panel_option = Panel("PanelOption");
			foreach (string name in new[] { "butMusic", "butSound", "butVibrate" })
				Button<GameTitleButton>(name, option, true);
			foreach (string name in new[] { "butReset", "butHelp", "butBackOption" })
				Button<GameTitleButton>(name, option);

			title.m_panel_reset = Panel("PanelReset");
			Button<GameTitleButton>("butResetYES", title.m_panel_reset);
			Button<GameTitleButton>("butResetNO", title.m_panel_reset);

			title.m_panel_tutorial = Panel("PanelTutorial");
			Obj("HelpPage", title.m_panel_tutorial.gameObject);
			// These are hidden after their buttons and help page are added, so
			// SetActiveRecursively turns every child's own flag off too. Hiding them in Panel
			// would have left the children's flags on.
			foreach (UIPanel hidden in new[] { option, title.m_panel_reset, title.m_panel_tutorial })
				hidden.gameObject.SetActiveRecursively(false);
		}

		static void Lobby()
		{
			GameObject go = Obj("GameRoom", null, "GameRoom");
			go.AddComponent<AudioSource>();
			GameRoom room = go.AddComponent<GameRoom>();
			room.m_snd = Sounds("lobby", 6);
			room.m_bgm = Music("lobby_bgm");
			Obj("Background", null, "background");

			UIPanel main = Panel("PanelMain"), weapon = Panel("PanelWeapon"), passive = Panel("PanelPassive");
			UIPanel shop = Panel("PanelShop"), tabs = Panel("PanelTabs");
			// The order in this array fixes each panel's index: main 0, weapon 1, passive 2, shop
			// 3, tabs 4.
			room.m_panel = new[] { main, weapon, passive, shop, tabs };
			// All three labels are named Gold, one per panel, in the order main, tabs, shop.
			room.m_totalgold = new[] { Label("Gold", main.gameObject), Label("Gold", tabs.gameObject), Label("Gold", shop.gameObject) };

			room.m_stagenum_main = Label("StageNum", main.gameObject);
			foreach (string name in new[] { "butStageLeft", "butStageRight", "butStartBattle", "butUpgrad", "butBackMain" })
				Button<GameRoomButton>(name, main);

			foreach (string name in new[] { "butWeapon", "butPassive", "butGetMore" })
				Button<GameRoomButton>(name, tabs);

			// Guns 1-4 have a buy button, shown at level 0, and an upgrade button under the same name.
			Button<GameRoomButton>("butUpgradWeapon00", weapon);
			room.m_butUpgradeWeaponZero = new UIImageButton[4];
			room.m_butUpgradeWeaponLv = new UIImageButton[4];
			for (int i = 0; i < 4; i++)
			{
				// Both buttons of a gun get the same name; for example, i = 0 gives
				// "butUpgradWeapon01". Game.Find returns the first active match, so a click hits
				// the buy button while it is shown and the upgrade button otherwise.
				room.m_butUpgradeWeaponZero[i] = Button<GameRoomButton>(string.Format("butUpgradWeapon{0:00}", i + 1), weapon);
				room.m_butUpgradeWeaponLv[i] = Button<GameRoomButton>(string.Format("butUpgradWeapon{0:00}", i + 1), weapon);
			}
			Button<GameRoomButton>("butUpgradWeapon05", weapon);
			Button<GameRoomButton>("butBackWeapon", weapon);
			// There are six price labels (PriceWeapon0 to PriceWeapon5) but only five level labels
			// and five master sprites.
			room.m_upgrad_price_weapon = Enumerable.Range(0, 6).Select(i => Label("PriceWeapon" + i, weapon.gameObject)).ToArray();
			room.m_upgrad_lv_weapon = Enumerable.Range(0, 5).Select(i => Label("LvWeapon" + i, weapon.gameObject)).ToArray();
			room.m_upgrad_master_wapon = Enumerable.Range(0, 5).Select(i => With<UISprite>("MasterWeapon" + i, weapon.gameObject)).ToArray();

			foreach (string name in new[] { "butMaxBullet", "butHP", "butReloadRate", "butRateFire", "butBackPassive" })
				Button<GameRoomButton>(name, passive);
			room.m_upgrad_price_passive = Enumerable.Range(0, 4).Select(i => Label("PricePassive" + i, passive.gameObject)).ToArray();
			room.m_upgrad_lv_passive = Enumerable.Range(0, 4).Select(i => Label("LvPassive" + i, passive.gameObject)).ToArray();
			room.m_upgrad_master_passive = Enumerable.Range(0, 4).Select(i => With<UISprite>("MasterPassive" + i, passive.gameObject)).ToArray();

			foreach (string name in new[] { "butCash0", "butCash1", "butCash2", "butBackCash" })
				Button<GameRoomButton>(name, shop);
		}

		static void Play()
		{
			GameObject go = Obj("GameRuns", null, "GameRuns");
			go.AddComponent<AudioSource>();
			GameRuns runs = go.AddComponent<GameRuns>();
			runs.m_snd = Sounds("play", 19);
			runs.m_bgm = Music("play_bgm");

			// The target stands 150 units above the player, both at x 240.
			GameObject target = Obj("Target", null, "Untagged", 240, -180, 0);
			GameObject player = Obj("Player", null, "Player", 240, -330, 0);
			player.AddComponent<AudioSource>();
			GGuns guns = player.AddComponent<GGuns>();
			guns.m_snd = Sounds("gun", 8);
			guns.m_target = target;
			// Each gun n from 0 to 4 gets three clips. The first is an idle loop. The second is a
			// shot clip of 0.2 s (0.5 s for n = 4) that sends StartShoot at 0.05 s and EndShoot at
			// its end. The third is a 0.6 s reload ending in EndRelode. That makes 15 clips, and
			// Weapon00idle plays first.
			Animated(player, Enumerable.Range(0, 5).SelectMany(n => new[] {
				Loop(string.Format("Weapon{0:00}idle", n), 0.5f),
				Clip(string.Format("Weapon{0:00}", n), n == 4 ? 0.5f : 0.2f, At(0.05f, "StartShoot"), At(n == 4 ? 0.5f : 0.2f, "EndShoot")),
				Clip(string.Format("Weapon{0:00}relode", n), 0.6f, At(0.6f, "EndRelode")) }).ToArray());
			// Each target n gets two loops, idle and plain, ten in all; Target00idle plays first.
			Animated(target, Enumerable.Range(0, 5).SelectMany(n => new[] {
				Loop(string.Format("Target{0:00}idle", n), 0.5f), Loop(string.Format("Target{0:00}", n), 0.2f) }).ToArray());

			UIPanel main = Panel("PanelMain");
			runs.m_mainpanel = main.gameObject;
			// The five swap buttons are all named butW, so "click butW" reaches only the first
			// active one.
			guns.m_butSwap = Enumerable.Range(0, 5).Select(i => Button<GameRunsButton>("butW", main)).ToArray();
			foreach (string name in new[] { "butReload", "ButtonShootGun", "butBomb", "butPause" })
				Button<GameRunsButton>(name, main);
			guns.m_bulletlabel = Label("BulletLabel", main.gameObject);
			guns.m_bulletLastlabel = Label("BulletLastLabel", main.gameObject);
			guns.m_hpgauge = With<UISlider>("HPGauge", main.gameObject);
			guns.m_hplabel = Label("HPLabel", main.gameObject);
			guns.m_bulletnumboard = new[] { With<UISprite>("BulletBoard0", main.gameObject), With<UISprite>("BulletBoard1", main.gameObject) };
			guns.m_reloadalarm = With<UISprite>("ReloadAlarm", main.gameObject);
			runs.m_bomblabel = Label("BombLabel", main.gameObject);

			UIPanel pause = Panel("PanelPause");
			runs.m_pausepanel = pause.gameObject;
			foreach (string name in new[] { "butMusic", "butSound", "butVibrate" })
				Button<GameRunsButton>(name, pause, true);
			Button<GameRunsButton>("butResumeGame", pause);
			Button<GameRunsButton>("butGoTitle", pause);

			UIPanel result = Panel("PanelResult");
			runs.m_resultpanel = result.gameObject;
			// The result labels in order are Kills, HeadKills and Gold.
			runs.m_clearlabel = new[] { Label("Kills", result.gameObject), Label("HeadKills", result.gameObject), Label("Gold", result.gameObject) };
			Button<GameRunsButton>("butCloseResult", result);

			// A root anchor outside every panel; because it is a UIAnchor, show lists it without a
			// position.
			runs.m_tutorial = With<UIAnchor>("Tutorial");
		}

		static void Ending()
		{
			With<GameEnding>("GameEnding").m_panel = Panel("PanelEnding");
		}

		static GameObject Prefab(string path, string tag = "Untagged")
		{
			// The object is named after the last path part: "prefabs/mob03" gives mob03, and its
			// copies are named "mob03(Clone)".
			GameObject go = Obj(path.Substring(path.LastIndexOf('/') + 1), null, tag);
			Engine.RegisterPrefab(path, go);
			return go;
		}

		static void Shot(GameObject go, int type)
		{
			go.AddComponent<Bullets>().m_type = type;
			go.AddComponent<SpriteRenderer>();
		}

		static void Prefabs()
		{
			for (int kind = 0; kind < 10; kind++)
			{
				GameObject mob = Prefab(string.Format("prefabs/mob{0:00}", kind), "Mob");
				// The prefabs run from mob00 to mob09, and kinds 6 to 9 are bosses.
				bool boss = kind >= 6;
				mob.AddComponent<SpriteRenderer>();
				mob.AddComponent<AudioSource>();
				string m = string.Format("M{0:00}", kind);
				SpriteAnimationClip move = Loop(m + "move", 0.6f), idle = Loop(m + "idle", 0.6f);
				// A boss has its idle loop first and a normal mob its move loop, and the first
				// clip is the one that plays at Start: M07idle for kind 7, M02move for kind 2.
				Animated(mob, boss ? idle : move, boss ? move : idle,
					Clip(m + "attack", 0.5f, At(0.25f, "StartAttack"), At(0.5f, "EndAttack")),
					Clip(m + "attack1", 0.5f, At(0.25f, "StartAttack"), At(0.5f, "EndAttack")),
					Clip(m + "attack0", 0.5f, At(0.25f, "ReadyBossAttack")),
					Clip(m + "damage", 0.3f, At(0.3f, "EndDamage")),
					Clip(m + "damage1", 0.4f, At(0.4f, "EndDown")),
					Clip(m + "damage2", 0.4f, At(0.4f, "EndDown")),
					Clip(m + "die", 0.8f, At(0.8f, "EndDown")));
				// Boss hit boxes are twice as big. A normal body spans x -25 to 25 and y 0 to 70,
				// with the head from y 70 to 100. A boss body spans x -50 to 50 and y 0 to 140,
				// with its head from y 140 to 200.
				float size = boss ? 2f : 1f;
				mob.AddComponent<CollisionComponent>().nodes = new[] {
					new CollisionNode("bone/body", new Rect(-25 * size, 0, 50 * size, 70 * size)),
					new CollisionNode("bone/head", new Rect(-15 * size, 70 * size, 30 * size, 30 * size)) };
				GEnemy enemy = mob.AddComponent<GEnemy>();
				enemy.m_snd = Sounds("mob", 2);
				enemy.m_bosstype = boss ? 1 : 0;
			}

			GameObject pig = Prefab("prefabs/pig", "Mob");
			pig.AddComponent<SpriteRenderer>();
			pig.AddComponent<AudioSource>();
			Animated(pig, Loop("Pigwalk", 0.6f), Loop("Pigdamage", 0.3f));
			pig.AddComponent<CollisionComponent>().nodes = new[] { new CollisionNode("pig/body", new Rect(-30, 0, 60, 40)) };
			pig.AddComponent<GPig>().m_snd = Sounds("pig", 2);

			Prefab("prefabs/shadow").AddComponent<SpriteRenderer>();
			foreach (string path in new[] { "bullets", "bazooka" })
			{
				GameObject shot = Prefab("prefabs/" + path);
				Shot(shot, 0);
				// A Collider with a Rigidbody is what both the mobs' CollisionComponent and the
				// trigger check look for, so bullets and bazooka shots can reach a mob's nodes.
				// The bomb gets neither, so neither check sees it.
				shot.AddComponent<Collider>();
				shot.AddComponent<Rigidbody>();
				if (path == "bazooka") Animated(shot, Clip("bazooka", 0.3f, At(0.1f, "StartBazookaAttack")));
			}
			GameObject bomb = Prefab("prefabs/bomb");
			Shot(bomb, 4);
			Animated(bomb, Clip("bomb", 1f, At(0.5f, "StartBombAttack")));

			foreach (string path in new[] { "bloodeft", "bulleteft0", "bulleteft1", "bulleteft2", "bulleteft3" })
			{
				GameObject effect = Prefab("prefabs/" + path);
				effect.AddComponent<OnceAnimation>();
				// Each effect's clip shares its prefab's name and sends EndAnimation at its end,
				// 0.3 s in.
				Animated(effect, Clip(path, 0.3f, At(0.3f, "EndAnimation")));
			}
			Prefab("prefabs/flash_red").AddComponent<SpriteRenderer>();

			foreach (string[] overlay in new[] { new[] { "gameover", "GameOver", "EndGameOver" },
				new[] { "anim_clear", "Clear", "EndClear" }, new[] { "warning", "Warning", "EndWarning" } })
			{
				GameObject go = Prefab("prefabs/" + overlay[0]);
				go.AddComponent<GameRunsButton>();
				// Each overlay row holds a prefab, a clip and an end event: gameover plays
				// GameOver and sends EndGameOver at 2 s to the GameRunsButton on it.
				Animated(go, Clip(overlay[1], 2f, At(2f, overlay[2])));
			}

			for (int i = 0; i < 8; i++)
			{
				// There are eight drop items, prefabs/item0 to prefabs/item7.
				GameObject item = Prefab("prefabs/item" + i);
				item.AddComponent<SpriteRenderer>();
				item.AddComponent<GDrapItem>();
			}

			GameObject targeting = Prefab("prefabs/bosstargeting");
			targeting.AddComponent<AudioSource>();
			// Radius 20 against the default 8. It has no Rigidbody of its own, so the trigger
			// check pairs it only with colliders that have one.
			targeting.AddComponent<Collider>().radius = 20;
			targeting.AddComponent<BossTarget>().m_snd = new AudioClip("target_hit");
			// It sends EndBossTargeting once its 3 s clip ends.
			Animated(targeting, Clip("Targeting", 3f, At(3f, "EndBossTargeting")));

			for (int i = 0; i < 3; i++)
			{
				// Three tutorial buttons tagged butTutorial; their copies keep the tag, so
				// FindGameObjectsWithTag can gather the active ones.
				GameObject tutorial = Prefab("prefabs/butTutorial" + i, "butTutorial");
				tutorial.AddComponent<UIImageButton>();
				tutorial.AddComponent<GameRunsButton>();
			}
		}
	}
}
