/*
 * Runs one play stage. It loads mob stats and the current stage's spawn row from CSV assets.
 * Update then spawns a random mob from the spawn list on a timer, a boss after a delay, and a
 * bonus pig once head kills run high. Each frame the hit list collected in define is sorted and
 * only its front object takes damage. When the list is empty and no Mob-tagged object remains, the
 * stage either switches to its rush row or shows the clear animation. Buttons and checkboxes
 * arrive by name through OnClickUpGameRun and OnActivate, and progress and options persist through
 * define.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using EasyMotion2D;

public class GameRuns: MonoBehaviour 
{
	/// <summary>
	/// Id counter handed to create_client for each regular mob. It is static, so it carries over
	/// scene loads, and it wraps back to 11 before it reaches 19999, the id the boss always gets.
	/// </summary>
	static private int m_enemycount = 11;

	private GameObject m_player;
	/// <summary>
	/// Stat rows from the monster table; a mob kind is used directly as an index into this list.
	/// </summary>
	private List<_Mob> m_mobs = new List<_Mob>();
	/// <summary>
	/// Spawn row of the current stage or rush; its arrays list holds one entry per mob still to
	/// spawn.
	/// </summary>
	private _Regen m_regen;
	private float m_mob_regentimer;

	/// <summary>
	/// Play phase: 0 spawning, 2 cleared and waiting on the result panel, 3 leaving the scene, 4
	/// after the rush warning until set_rushtime sets it back to 0. Update only spawns and handles
	/// hits in 0.
	/// </summary>
	private int m_state;
	private float m_mob_shouttimer;
	private float m_bossappeartimer;
	private float m_gctimer;
	private int m_killno;
	private int m_headkillno;
	private int m_goldno;
	private bool m_pause;

	private bool m_oncestart;
	private bool m_isrushtime;

	private int m_tutorialno;
	/// <summary>
	/// Sound requests set by messages, played and reset to zero by the next Update; zero means
	/// nothing is pending.
	/// </summary>
	private int m_soundmyhead;
	private int m_screemkind;
	private int m_mobattacksnd;
	/// <summary>
	/// 0 means the pig is not armed yet, a positive value counts down, and -1 means it has spawned,
	/// which stops increase_headkillcount from arming it again.
	/// </summary>
	private float m_pigtimer;

	private bool m_endgame;

	public AudioClip[] m_snd;
	public AudioSource m_bgm;
	public UILabel[] m_clearlabel;
	public UILabel m_bomblabel;


	public GameObject m_mainpanel;
	public GameObject m_pausepanel;
	public GameObject m_resultpanel;
	public UIAnchor m_tutorial;

	/// <summary>
	/// Reapplies the configured fullscreen resolution whenever the app regains focus.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (focus) 
		{
			 Screen.SetResolution(define.screenwidth, define.screenheight, true);
			 Screen.fullScreen = true;
		}
	}
    /// <summary>
    /// Loads saved progress and options before Start reads them, and clears the boss-wave and clear
    /// flags, which live in define and would otherwise carry over from the previous stage.
    /// </summary>
    void Awake()
    {
		define.Instance.read_information();
		define.Instance.read_option();
		define._isbosswave = 0;
		define._isclear = 0;
    }
	// Use this for initialization
	void Start ()
	{
		define.Instance.read_move_partten(0);

		// Panels are scaled by define's screen ratios so the layout fits the device.
		this.m_mainpanel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		this.m_pausepanel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		this.m_resultpanel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		this.m_tutorial.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);

		m_pausepanel.SetActiveRecursively(false);
		m_resultpanel.SetActiveRecursively(false);

		m_player = GameObject.FindWithTag ("Player");
		m_bomblabel.text = string.Format("{0}", define._bombcount);

		// Monster stats must load before the spawn row, because spawning indexes m_mobs by kind.
		read_monsterinfo();
		read_regeninfo(define._stagecu);

		define.Instance.PlayBGM (m_bgm);
	}
	/// <summary>
	/// Freezes time and shows prefab butTutorial{no-1}, so tutorial 1 loads butTutorial0. AddChild
	/// places a copy under the tutorial anchor, so the temporary instance is destroyed right away.
	/// Update does nothing until onClickTutorialClose resets m_tutorialno.
	/// </summary>
	void enable_tutorialno(int no)
	{
		Time.timeScale = 0.0f;
		m_tutorialno = no;
		string strname = string.Format ("prefabs/butTutorial{0}",no-1);
		GameObject prefabcnt = (GameObject) Instantiate (Resources.Load (strname));
		prefabcnt.transform.position = new Vector3(0,0,-15);

		NGUITools.AddChild(this.m_tutorial.gameObject,prefabcnt);
		DestroyImmediate(prefabcnt);
	}
	/// <summary>
	/// Queues a head-shot sound; type 0 is stored as 1, so Update plays m_snd[9].
	/// </summary>
	void sound_myhead(int type)
	{
		m_soundmyhead = type+1;
	}
	/// <summary>
	/// Groups mob kinds into values 1 to 3 for Update, which plays m_snd[11+value]; kind 2 gives 3
	/// and m_snd[14], and unlisted kinds give 1.
	/// </summary>
	void sound_screem(int kind)
	{
		this.m_screemkind = 1;
		if(kind == 1 || kind == 5 || kind == 11 || kind == 14)
		{
			this.m_screemkind = 2;
		}
		else if(kind == 2 || kind == 12)
		{
			this.m_screemkind = 3;
		}
	}
	/// <summary>
	/// Same kind grouping as sound_screem, but Update plays m_snd[15+value], so kinds 1, 5, 11 and
	/// 14 play m_snd[17].
	/// </summary>
	void sound_mobattack(int kind)
	{
		this.m_mobattacksnd = 1;
		if(kind == 1 || kind == 5 || kind == 11 || kind == 14)
		{
			this.m_mobattacksnd = 2;
		}
		else if(kind == 2 || kind == 12)
		{
			this.m_mobattacksnd = 3;
		}
	}
	/// <summary>
	/// Spawns the bonus pig with 40 base hp scaled by the row's chpup; with chpup 1.5 it gets 60.
	/// </summary>
	void create_pig()
	{
		GameObject prefabcnt = (GameObject) Instantiate (Resources.Load ("prefabs/pig"));
		if (prefabcnt != null)
		{
			GPig cnt= prefabcnt.GetComponent<GPig>();
			cnt.m_chp = cnt.m_mhp = (int)(40 * this.m_regen.chpup);
		}
	}
	/// <summary>
	/// Attack and hp are the table values scaled by the row's atkup and chpup and truncated to int,
	/// so atk 7 with atkup 1.5 gives 10.
	/// </summary>
	void create_enemy(int kind)
	{
		string strname = string.Format ("prefabs/mob{0:00}", kind);
		GameObject prefabcnt = (GameObject) Instantiate (Resources.Load (strname));
		if (prefabcnt != null)
		{
			GEnemy cnt= prefabcnt.GetComponent<GEnemy>();
			cnt.create_client(kind,m_enemycount++,this.m_mobs[kind].mid);
			cnt.m_atk = (int)(this.m_mobs[kind].atk * this.m_regen.atkup);
			cnt.m_chp = cnt.m_mhp = (int)(this.m_mobs[kind].chp * this.m_regen.chpup);
			cnt.m_speed = this.m_mobs[kind].movespeed;

			if(m_enemycount >= 19999)
				m_enemycount = 11;
		}
	}
	/// <summary>
	/// Sort order for hits: lower z first, then lower y, then lower m_idnr, so the front of the
	/// sorted list is the single object that takes the shot.
	/// </summary>
	int compareTo(GObject p1,GObject p2)
	{
		if (p1.transform.position.z < p2.transform.position.z)
			return -1;
		else if (p1.transform.position.z > p2.transform.position.z)
			return 1;

		if (p1.transform.position.y < p2.transform.position.y) //Z 가 같을경우는 Y값을 비교한다.
			return -1;
		else if (p1.transform.position.y > p2.transform.position.y)
			return 1;

		if (p1.m_idnr < p2.m_idnr)
			return -1;
		else if (p1.m_idnr > p2.m_idnr)
			return 1;
		return 0;
	}
	/// <summary>
	/// Counts live Mob-tagged objects; a wave only ends when this reaches zero after the spawn list
	/// is empty.
	/// </summary>
	int get_mobcount()
	{
		int value=0;
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Mob");
		if(objects != null)
			value=objects.GetLength(0);

		return value;
	}
	/// <summary>
	/// Empties the spawn list and shortens the interval to 0.05 seconds so Update soon reaches its
	/// empty-list check, then sends 100000 bomb damage to every Mob.
	/// </summary>
	void destory_all_enemys()
	{
		m_regen.time = 0.05f;
		m_regen.arrays.RemoveRange(0,m_regen.arrays.Count);

		GameObject[] enemys = GameObject.FindGameObjectsWithTag("Mob");
		if(enemys.Length > 0)
		{
			foreach(GameObject obj in enemys)
			{
				obj.SendMessage("set_bombdamage",100000,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// read_regeninfo matches stageno against the first column minus one, so rushno 5 loads the row
	/// whose first column is 5.
	/// </summary>
	void set_rushtime()
	{
		m_state = 0;
		read_regeninfo(m_regen.rushno-1);
	}
	void OnGUI()
	{
	}
	void Update ()
	{
		// Nothing in play runs while a tutorial is shown.
		if (m_tutorialno > 0)
			return;

		// After the scene fade ends, this runs once. It shows tutorial 1 if it was never seen;
		// otherwise it shows tutorial 3 if that is unseen and any gun beyond the first has been
		// upgraded.
		if (!AutoFade.Instance.m_Fading) {
			if (!this.m_oncestart) {
					m_oncestart = true;

					/* 튜토리얼 처음*/
				    if (define._tutorial0 == 0)
				        enable_tutorialno (1);
				    else {
					    if (define._tutorial2 == 0) {
						    /* 총 업글 완료*/
						    if (define._upgradGunLv [1] > 0 || define._upgradGunLv [2] > 0 || define._upgradGunLv [3] > 0 || define._upgradGunLv [4] > 0)
							    enable_tutorialno (3);
					    }
				    }
		    }
		}

		if(m_soundmyhead > 0)
		{
			define.Instance.PlayWave(this.audio,this.m_snd[8+m_soundmyhead]);
			m_soundmyhead = 0;
		}
		if(m_screemkind > 0)
		{
			define.Instance.PlayWave(this.audio,this.m_snd[11+m_screemkind]);
			m_screemkind = 0;
		}
		if(m_mobattacksnd > 0)
		{
			define.Instance.PlayWave(this.audio,this.m_snd[15+m_mobattacksnd]);
			m_mobattacksnd = 0;
		}

		// Forces a garbage collection every three seconds of scaled time.
		this.m_gctimer += Time.deltaTime;
		if(this.m_gctimer > 3.0f)
		{
			m_gctimer = 0.0f;
			GC.Collect();
		}

		if (this.m_state == 0) 
		{
			/* 보스몹 생성 ////////////////////////////////////////////////////////////////////*/
			if(m_bossappeartimer > 0.0f)
			{
				m_bossappeartimer -= Time.deltaTime;
				if(m_bossappeartimer <= 0.0f)
				{
					m_bossappeartimer = 0.0f;
					string strname = string.Format ("prefabs/mob{0:00}", this.m_regen.boss);
					GameObject prefabcnt = (GameObject) Instantiate (Resources.Load (strname));
					if (prefabcnt != null)
					{
						int kind = this.m_regen.boss;
						GEnemy cnt =prefabcnt.GetComponent<GEnemy>();
						cnt.create_client(kind,19999,0);
						cnt.m_atk = (int)(this.m_mobs[kind].atk * this.m_regen.atkup);
						cnt.m_chp = cnt.m_mhp = (int)(this.m_mobs[kind].chp * this.m_regen.chpup);
						cnt.m_speed = this.m_mobs[kind].movespeed;
					}
				}
			}

			// Pig countdown armed by increase_headkillcount; after spawning it is set to -1 so it
			// never fires again this stage.
			if(m_pigtimer > 0.0f)
			{
				m_pigtimer -= Time.deltaTime;
				if(m_pigtimer <= 0.0f)
				{
					m_pigtimer = -1.0f;
					this.create_pig ();
				}
			}

			/* 잡몹 생성 ////////////////////////////////////////////////////////////////////*/
			this.m_mob_regentimer += Time.deltaTime;
			// Every m_regen.time seconds one random entry of the spawn list is spawned.
			if( this.m_mob_regentimer > this.m_regen.time)
			{
				m_mob_regentimer = 0.0f;
				if(m_regen.arrays.Count > 0 && define._isclear == 0)
				{
					int index = UnityEngine.Random.Range(0, m_regen.arrays.Count);
					int kind = m_regen.arrays[index];

					if(define._isbosswave == 0)
						this.m_regen.arrays.RemoveAt(index); //보스웨이브인경우는 생성만 시키고 유지.

					create_enemy(kind);

					// Range(0,100) returns 0 to 99, so 24 of 100 spawns set the timer so the next
					// spawn comes 0.8 seconds later instead of after a full interval.
					if(UnityEngine.Random.Range(0, 100) > 75)
						this.m_mob_regentimer = this.m_regen.time-0.8f;
				}
				else 
				{
					// Nothing is left to spawn; once no Mob remains either, the stage moves to its
					// rush row or is cleared.
					int nCounts = get_mobcount ();
					if(nCounts <= 0)
					{
						if(this.m_regen.rushno > 0)
						{
							// Rush time halves kill gold, and state 4 halts spawning until
							// set_rushtime loads the rush row.
							m_isrushtime = true;
							m_state = 4;
							define.Instance.PlayWave(this.audio,this.m_snd[8]);
							Instantiate (Resources.Load ("prefabs/warning"));
						}
						else 
						{
							m_state = 2;
							m_pause = true;
							m_player.SendMessage ("set_pause",true,SendMessageOptions.DontRequireReceiver);

							/* 클리어*///////////////
							GameObject prefabcnt = (GameObject) Instantiate (Resources.Load ("prefabs/anim_clear"));
							if(prefabcnt != null)
							{
								define.Instance.PlayWave(this.audio,this.m_snd[15]);

								SpriteAnimation anim = prefabcnt.GetComponent<SpriteAnimation>();
								anim.Play ("Clear");
							}

                            // The next stage unlocks only when the furthest unlocked stage was
                            // played, and the count is capped at 100.
                            if (define._stagecu >= define._stageno)
                            {
                                define._stageno++;
                                if (define._stageno >= 100)
                                    define._stageno = 100;
                            }
						}
					}
				}
			}
			// The blood effect uses the first recorded hit point. The list is then sorted so only
			// its front object takes define._curatk damage, and it is cleared for the next frame.
			if(define.Instance.m_hiteds.Count > 0)
			{
				Instantiate (Resources.Load ("prefabs/bloodeft"),define.Instance.m_hiteds[0].m_dmgpoint, Quaternion.identity);
				define.Instance.PlayWave(this.audio,this.m_snd[7]);
				define.Instance.m_hiteds.Sort(compareTo);
				define.Instance.m_hiteds[0].SendMessage("set_damage",define._curatk,SendMessageOptions.DontRequireReceiver);
				define.Instance.m_hiteds.Clear();
			}

			// Every 10 seconds plays one of m_snd[0] to m_snd[2]; Range's int upper bound is
			// exclusive.
			this.m_mob_shouttimer += Time.deltaTime;
			if (this.m_mob_shouttimer >= 10.0f)
		    {
				this.m_mob_shouttimer = 0.0f;
				define.Instance.PlayWave(this.audio,this.m_snd[UnityEngine.Random.Range(0, 3)]);
			}
		}
	}
	/// <summary>
	/// The grid is indexed [column,row]; row 0 is a header and column 0 is not read. Rows from 1 up
	/// to, not including, GetUpperBound(1)-1 are read, and row i lands at list position i-1.
	/// </summary>
	void read_monsterinfo()
	{
		TextAsset data = Resources.Load("data/wmong") as TextAsset;
		string[,] grid = CSVReader.SplitCsvGrid(data.text);
		
		int maxcount = grid.GetUpperBound(1) - 1;
		for (int i = 1; i < maxcount; i++)
		{
			_Mob newm = new _Mob();
			newm.movespeed = float.Parse(grid[1,i]);
			newm.chp = int.Parse(grid[2,i]);
			newm.atk = int.Parse(grid[3, i]);
			newm.mid = int.Parse(grid[4, i]);
			this.m_mobs.Add(newm);
		} 
		grid = null;
		data = null;
	}
	/// <summary>
	/// Builds a new _Regen from the first row whose first column minus one equals stageno. If no
	/// row matches, m_regen keeps its defaults and the boss timer is left unchanged.
	/// </summary>
	void read_regeninfo(int stageno)
	{
		this.m_regen = null;
		this.m_regen = new _Regen();

		GC.Collect();
		GC.WaitForPendingFinalizers();

		//리젠정보
		TextAsset data = Resources.Load("data/world") as TextAsset;
		string[,] grid = CSVReader.SplitCsvGrid(data.text);

		int maxcount = grid.GetUpperBound(1) - 1;
		int[] loadlevel = new int[100];
		for (int i = 1; i < maxcount; i++)
		{
			int stage = int.Parse(grid[0,i])-1;
			if(stage == stageno)
			{
				char[] delimiterChars = { '_' };
				// Column 1 holds underscore-separated id_count pairs; 3_4_7_2 adds four 3s and two
				// 7s to the spawn list.
				string[] classId = grid[1,i].Split(delimiterChars,StringSplitOptions.RemoveEmptyEntries);
				int idcounts = classId.GetLength(0);
				if (idcounts > 0)
				{
					int[] idarray=new int[idcounts];
					int[] countarray=new int[idcounts];
					for(int j=0;j<idcounts;j+=2)
					{
						idarray[j]=int.Parse(classId[j]);
						countarray[j]=int.Parse(classId[j+1]);
						for(int k=0;k<countarray[j];k++)
						{
							this.m_regen.arrays.Add(idarray[j]);
						}
						// Each distinct mob prefab is instantiated and destroyed once so it is
						// loaded before spawning; loadlevel has 100 slots, so ids must stay below
						// 100.
						if(loadlevel[idarray[j]] == 0)
						{
							loadlevel[idarray[j]] = 1;
							string strname = string.Format ("prefabs/mob{0:00}", idarray[j]);
							GameObject prefabcnt = (GameObject) Instantiate (Resources.Load (strname));
							DestroyImmediate(prefabcnt);
						}
					}
					this.m_regen.time = float.Parse(grid[2,i]);
					this.m_regen.boss = int.Parse(grid[3,i]);
					this.m_regen.atkup = float.Parse(grid[4,i]);
					this.m_regen.chpup = float.Parse(grid[5,i]);
					this.m_regen.rushno = int.Parse(grid[6,i]);
					// A boss row arms a three-second boss countdown in Update.
					if(this.m_regen.boss > 0)
					{
						this.m_bossappeartimer = 3.0f;
					}
					classId = null;
				}
				break;
			}
		} 
		grid = null;
	}
	/// <summary>
	/// A head kill also counts as a normal kill and may arm the pig: with 20 entries left, 10 kills
	/// and at least 7 head kills, the pig comes 2 seconds later.
	/// </summary>
	void increase_headkillcount(GEnemy clt)
	{
		m_headkillno++;
		increase_killcount (clt);

		if(this.m_pigtimer == 0.0f)
		{
			if(this.m_regen.arrays.Count > 1 && this.m_killno >= this.m_regen.arrays.Count/2 && m_headkillno >= (m_killno *0.7f))
			{
				m_pigtimer = 2.0f;
			}
		}
		// Head kills add stage/20+1 extra gold, so stage 45 adds 3.
		int gold = ((define._stagecu/20)+1);
		 m_goldno += gold ;
	}
	void increase_killcount(GEnemy clt)
	{
		m_killno++;
		// Gold per kill is 10 plus half the stage number, halved in rush time; stage 7 gives 13,
		// or 6 during rush.
		int gold = 10 + (define._stagecu/2);
		if(m_isrushtime)
			gold /= 2;

		m_goldno += gold ;
	}
	void add_gold(int money)
	{
		m_goldno += money ;
	}
	/// <summary>
	/// State 2 lets onClickCloseResult pay out the gold shown here.
	/// </summary>
	void set_clear()
	{
		m_state = 2;
		this.m_resultpanel.SetActiveRecursively(true);
		this.m_clearlabel[0].text = string.Format ("{0}", m_killno);
		this.m_clearlabel[1].text = string.Format ("{0}", m_headkillno);
		this.m_clearlabel[2].text = string.Format ("{0}", m_goldno);
	}
	/// <summary>
	/// m_endgame blocks the bomb and pause buttons.
	/// </summary>
	void start_gameover()
	{
		m_endgame = true;
	}
	void set_gameover()
	{
		AutoFade.LoadLevel (1, 1.5f, 1.5f, Color.black);
	}
	/// <summary>
	/// Acts only in state 2: it adds gold to saved coins and moves to state 3 so a second click
	/// does nothing. It then loads level 2, or after the last stage sets _stageno to 99 and loads
	/// level 4, and saves.
	/// </summary>
	void onClickCloseResult()
	{
		if(m_state == 2)
		{
			define._coin+=this.m_goldno;
			define.Instance.PlayWave(this.audio,this.m_snd[3]);
			m_state = 3;
			m_player.SendMessage ("set_state", m_state,SendMessageOptions.DontRequireReceiver);

			if(define._stageno < 100)
			{
				AutoFade.LoadLevel (2, 1.5f, 1.5f, Color.black);
			}
			else 
			{
				define._stageno = 99;
				AutoFade.LoadLevel (4, 1.5f, 1.5f, Color.black);
			}
			define.Instance.save_information ();
		}
	}
	void onClickBomb()
	{
		// Ignored while paused or after game over; each bomb costs one charge and spawns a type-4
		// bullet at a fixed position.
		if (m_pause || m_endgame)
						return;
		if(define._bombcount > 0)
		{
			define.Instance.PlayWave(this.audio,this.m_snd[3]);
			define._bombcount --;
			m_bomblabel.text = string.Format ("{0}", define._bombcount);
			Vector3 pos = new Vector3(250, -128, 1);
			GameObject prefabcnt = (GameObject) Instantiate (Resources.Load ("prefabs/bomb"), pos, Quaternion.identity);
			if(prefabcnt != null)
			{
				prefabcnt.transform.position = pos;
				Bullets cnt = prefabcnt.GetComponent<Bullets>();
				cnt.m_type = 4;
			}
		}
	}
	/// <summary>
	/// Marks the shown tutorial as seen, restores time and saves, so the tutorial is not shown
	/// again.
	/// </summary>
	void onClickTutorialClose()
	{
		GameObject prefabcnt = GameObject.FindWithTag("butTutorial");
		if (prefabcnt != null)
		{
			NGUITools.DestroyImmediate(prefabcnt);

			if(m_tutorialno == 1)
				define._tutorial0 = 1;

			if(m_tutorialno == 2)
				define._tutorial1 = 1;

			if(m_tutorialno == 3)
				define._tutorial2 = 1;

			Time.timeScale = 1.0f;
			m_tutorialno = 0;

			define.Instance.save_information();
		}
	}

	/// <summary>
	/// Routes button names to handlers; any name containing butTutorial closes the tutorial.
	/// </summary>
	void OnClickUpGameRun(string type)
	{
		if(type.CompareTo("butCloseResult") == 0)
		{
			onClickCloseResult();
		}
		else if(type.CompareTo("butBomb") == 0)
		{
			onClickBomb();
		}
		else if(type.CompareTo("butPause") == 0)
		{
			onClickPause();
		}
		else if(type.CompareTo("butResumeGame") == 0)
		{
			onClickResumeGame();
		}
		else if(type.CompareTo("butGoTitle") == 0)
		{
			onClickGoTitle ();
		}
		else if(type.Contains("butTutorial") == true)
		{
			onClickTutorialClose();
		}
	}
	void OnActivate(UICheckbox check)
	{
		if (check.name.CompareTo("butMusic")==0)
			onClickMusic(check.isChecked);
		else if (check.name.CompareTo("butSound")==0)
			onClickSound(check.isChecked);
		else if (check.name.CompareTo("butVibrate")==0)
			onClickVibrate(check.isChecked);
	}
	void onClickPause()
	{
		// Pausing is refused after clear or game over; time stops and the player is told to pause.
		if (m_pause || define._isclear > 0 || m_endgame)
			return;

		define.Instance.PlayWave(this.audio,this.m_snd[3]);
		Time.timeScale = 0.0f;
		m_pause = true;
		m_player.SendMessage ("set_pause",m_pause,SendMessageOptions.DontRequireReceiver);
		NGUITools.SetActive(m_pausepanel, true);
	}
	void onClickResumeGame()
	{
		// Undoes onClickPause by hiding the panel, unpausing the player, restoring time and
		// forcing a collection.
		m_pausepanel.SetActiveRecursively(false);
		m_pause = false;
		m_player.SendMessage ("set_pause",m_pause,SendMessageOptions.DontRequireReceiver);
		define.Instance.PlayWave(this.audio,this.m_snd[3]);
		Time.timeScale = 1.0f;
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}
	void onClickMusic(bool check)
	{
		define._enablemusic = check;
		define.Instance.PlayBGM (m_bgm);
		define.Instance.save_option ();
	}
	void onClickSound(bool check)
	{
		define.Instance.PlayWave(this.audio,this.m_snd[3]);
		define._enablesound = check;
		define.Instance.save_option ();
	}
	void onClickVibrate(bool check)
	{
		define.Instance.PlayWave(this.audio,this.m_snd[0]);
		define._viarate = check? 1:0;
		define.Instance.save_option ();
	}
	void onClickGoTitle()
	{
		// A pause may have left time scale at 0, so it is restored before loading level 1.
		Time.timeScale = 1.0f;
		define.Instance.PlayWave(this.audio,this.m_snd[4]);
		m_state = 3;
		AutoFade.LoadLevel (1, 1.5f, 1.5f, Color.black);
	}
}
