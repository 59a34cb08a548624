/*
 * Runs one enemy as a state machine of idle, move, attack, damage and death, stepped every frame
 * in Update. create_client picks a movement pattern from define.Instance.m_partten and builds a
 * short waypoint path. Ordinary enemies walk that path one waypoint at a time, while a boss fades
 * in at a fixed spot and attacks on a timer. Hits come in through collision triggers and messages,
 * are held in m_hitpoint, and are applied once per frame by calc_hppoint. Sprite animation events
 * move the state on, and kill counts and sounds go to the GameRuns object by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyMotion2D;

public class GEnemy : GObject
{
	enum EnemyState
	{
		State_None,
		State_Idle,
		State_Move,
		State_Attack,
		State_Damage,
		State_Died,
	};
	/// <summary>
	/// Boss spawn x. set_velocity also uses it as the centre when it pushes final waypoints aside
	/// during a boss wave.
	/// </summary>
	const float BOSS_XPOS = 250.0f;

	EnemyState m_state = EnemyState.State_None;

	/// <summary>
	/// Waypoints still to visit. The front one is removed when reached, and the enemy attacks once
	/// the list empties.
	/// </summary>
	List<Vector2> m_partten = new List<Vector2>();
	/// <summary>
	/// Sign of the x scale. It is -1 when the target lies to the right, which mirrors the sprite
	/// and its shadow.
	/// </summary>
	float m_dirfactor = 1.0f;
	/// <summary>
	/// 0 means no hit this frame, 1 a body hit, 2 a head hit. OnComponentTriggerEnter sets it, and
	/// it is reset at the end of every Update.
	/// </summary>
	int m_collisiontype = 0;
	
	float m_atkwait_timer;

	/// <summary>
	/// Original RGB, saved so the red hit tint can be undone when m_damagetimer expires.
	/// </summary>
	float[] m_origincolor = new float[3];
	float m_killtimer;
	float m_idletimer;
	
	GameObject m_shadow;
	SpriteRenderer m_shadowrender;
	
	public int m_bosstype;	
	
	Vector2 m_moveto = new Vector2();

	void Awake()
	{
		m_spriterender = GetComponent<SpriteRenderer>();
		m_anim = GetComponent<SpriteAnimation>();
		m_collisioncomponent = GetComponent<CollisionComponent>();
		
		m_player = GameObject.FindWithTag("Player");
		m_runs = GameObject.FindWithTag("GameRuns");
		
		m_origincolor[0] = m_spriterender.color.r;
		m_origincolor[1] = m_spriterender.color.g;
		m_origincolor[2] = m_spriterender.color.b;
		
		m_collisiontype = 0;
	}

	void Start()
	{
	}
	
	public void create_client(int kind, int idx, int mid)
	{
		m_kind = kind;
		m_idnr = idx;
		// The integer Random.Range excludes its max, so this gives 0..2. mid == 1 forces pattern
		// 1, and a boss wave swaps pattern 1 for 0 or 2 with even odds.
		int partten = Random.Range(0, 3);
		if(mid == 1) partten = 1;
		if(define._isbosswave > 0) {
			if(partten == 1) {
				partten = Random.Range(0, 100) < 50 ? 0 : 2;
			}
		}
		
		// Each pattern holds four candidate lists: start, second, idle and end. The start uses the
		// first entry, and each other list contributes one random point.
		var fst = define.Instance.m_partten[partten, 0].ToArray();
		var snd = define.Instance.m_partten[partten, 1].ToArray();
		var idl = define.Instance.m_partten[partten, 2].ToArray();
		var end = define.Instance.m_partten[partten, 3].ToArray();
	
		m_partten.Add(fst[0]);
		m_partten.Add(snd[Random.Range(0, snd.Length)]);
		m_partten.Add(idl[Random.Range(0, idl.Length)]);
		m_partten.Add(end[Random.Range(0, end.Length)]);
		
		// An ordinary enemy is placed on its start point, which is then dropped so the velocity
		// aims at the second point. A boss instead starts transparent and idle and flags the boss
		// wave.
		if(m_bosstype == 0) {
			transform.position = new Vector3(m_partten[0].x, m_partten[0].y, 1);
			m_partten.RemoveAt(0);
			
			set_velocity();
			m_state = EnemyState.State_Move;
		} else {
			transform.position = new Vector3(BOSS_XPOS, -230, 1);
			m_spriterender.color.a = 0;
			m_state = EnemyState.State_Idle;
			define._isbosswave = 1;
		}
		// Near-zero scale until the first Update sets it from getRatio.
		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		m_shadow = (GameObject)Instantiate(Resources.Load("prefabs/shadow"), transform.position, Quaternion.identity);
		m_shadowrender = m_shadow.GetComponent<SpriteRenderer>();
	}

	void OnDestroy()
	{
		m_origincolor = null;
		Destroy(m_shadow.gameObject);
	}
	
	void set_velocity()
	{
		// Stores a unit direction toward the front waypoint; Update multiplies it by speed. In a
		// boss wave, a last waypoint with x in 190..310 is pushed 60 away from BOSS_XPOS, so 260
		// becomes 320 and 200 becomes 140.
		if(m_partten.Count > 0) {
			float nextx = m_partten[0].x;
			if(define._isbosswave > 0) {
				if(m_partten.Count == 1 && nextx >= 190 && nextx <= 310) {
					if(nextx > BOSS_XPOS) {
						nextx += 60;
					} else {
						nextx -= 60;
					}
				}
			}
			
			m_moveto.Set(nextx, m_partten[0].y);
			m_velocity.x = m_moveto.x - transform.position.x;
			m_velocity.y = m_moveto.y - transform.position.y;
			m_velocity.z = 0;
			
			m_velocity.Normalize();
		}
	}
	
	void set_anim(EnemyState state, string anim)
	{
		m_state = state;
		
		m_anim.StopAll();
		m_anim.Play(anim);
		
		// For ordinary enemies, the clip with the same name becomes the collision bone clip so hit
		// areas follow the animation. If no clip matches, the previous one stays.
		if(m_bosstype == 0) {
			SpriteAnimationClip[] clips = SpriteAnimationUtility.GetAnimationClips(m_anim);
			foreach(SpriteAnimationClip clip in clips)
			{
				if(clip.name.CompareTo(anim)==0) {
					m_collisioncomponent.basicBoneClip = clip;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Maps |y| clamped to 135..260 linearly onto 0..1, with a floor of 0.3. For example, y =
	/// -197.5 gives 1 - 62.5/125 = 0.5, and y = -135 gives 0, which is raised to 0.3.
	/// </summary>
	public float getRatio()
	{
		float p = Mathf.Abs(transform.position.y);
		if(p > 260) p = 260;
		if(p < 135) p = 135;
		float r = 1.0f - (260 - p) / 125;
		if(r > 1) r = 1;
		if(r < 0.3f) r = 0.3f;
		return r;
	}

	void Update()
	{
		switch(m_state)
		{
		case EnemyState.State_Idle:
			if(m_bosstype > 0) {
				if(m_spriterender.color.a < 1) {
					m_spriterender.color.a += Time.deltaTime * 0.5f;
					if(m_spriterender.color.a >= 1) {
						m_spriterender.color.a = 1;
					}
				} else {
					// Once a boss is fully visible, it idles for 3 seconds and then plays attack0.
					m_idletimer += Time.deltaTime;
					if(m_idletimer > 3.0f) {
						m_idletimer = 0;
						set_anim(EnemyState.State_Attack, string.Format("M{0:00}attack0", m_kind));
					}
				}	
			}
			break;
		case EnemyState.State_Move:
			Vector2 origin = m_moveto;
			Vector3 cp = transform.position;
			Vector2 dist = new Vector2(origin.x - cp.x, origin.y - cp.y);
			float l1 = dist.magnitude;
			
			m_dirfactor = dist.x > 0 ? -1.0f : 1.0f;
			
			// Moves at half speed during the 0.3 s stagger after a hit.
			float multi_speed = m_damagestandtimer > 0 ? m_speed * 0.5f : m_speed;
			
			cp.x += (m_velocity.x * multi_speed) * Time.deltaTime;
			cp.y += (m_velocity.y * multi_speed) * Time.deltaTime;
			cp.z = m_spriterender.depth / 100f;
			if(cp.z < 3) cp.z = 3;
			
			dist = new Vector2(origin.x - cp.x, origin.y - cp.y);
			float l2 = dist.magnitude;
			
			// The waypoint counts as reached when this step grew the distance (an overshoot) or
			// left it within 5 units.
			if(l1 < l2 || l2 <= 5) {
				if(m_partten.Count > 0) {
					m_partten.RemoveAt(0);
					set_velocity();
					
					if(m_partten.Count == 0) {
						set_anim(EnemyState.State_Attack, string.Format("M{0:00}attack", m_kind));
					}
				}
			}
			
			transform.position = cp;
			m_shadow.transform.position = cp;
			break;
		case EnemyState.State_Died:
			// EndDown starts this 2 s timer. Mathf.Lerp clamps t to 0..1, so alpha stays at 2 for
			// the first second and then falls to 0, after which m_life = -1 triggers destruction.
			if(m_killtimer > 0) {
				m_killtimer -= Time.deltaTime;
				if(m_killtimer <= 0) {
					m_killtimer = 0;
					m_life = -1;
				}
				m_spriterender.color.a = Mathf.Lerp(0, 2, m_killtimer);
			}
			break;
		}
		
		if(m_chp > 0) {
			// When the attack cooldown ends, the enemy attacks only if idle; otherwise it retries
			// every 0.1 s.
			if(m_atkwait_timer > 0) {
				m_atkwait_timer -= Time.deltaTime;
				if(m_atkwait_timer <= 0) {
					m_atkwait_timer = 0;
					if(m_state == EnemyState.State_Idle) {
						set_anim(EnemyState.State_Attack, string.Format("M{0:00}attack", m_kind));
					} else {
						m_atkwait_timer = 0.1f;
					}
				}
			}
			
			if(m_damagetimer > 0) {
				m_damagetimer -= Time.deltaTime;
				if(m_damagetimer <= 0) {
					m_damagetimer = 0;
					m_spriterender.color.r = m_origincolor[0];
					m_spriterender.color.g = m_origincolor[1];
					m_spriterender.color.b = m_origincolor[2];
				} 
			}
			
			// Several hits in one frame do not add up: set_damage overwrites m_hitpoint, so the
			// last one wins.
			if(m_hitpoint > 0) {
				calc_hppoint(m_hitpoint);
				m_hitpoint = 0;
			}
		}
		if(m_damagestandtimer > 0) {
			m_damagestandtimer -= Time.deltaTime;
		}
		if(m_damagestandtimer < 0) {
			m_damagestandtimer = 0;
		}
		
		// Cleared so the next frame's first trigger hit is recorded again.
		m_collisiontype = 0;
		
		float ratio = getRatio();
		
		transform.localScale = new Vector3(ratio * m_dirfactor, ratio, 1);
		if(m_bosstype == 0) {
			m_shadow.transform.localScale = new Vector3(ratio * m_dirfactor, ratio, 1);
		}
		
		// Depth is derived from |y|, and the shadow is kept one step above the sprite's depth.
		m_spriterender.depth = define.screenheight - (int)Mathf.Abs(transform.position.y);
		m_shadowrender.depth = m_spriterender.depth + 1;
		
		if(m_life == -1) {
			m_life = -2;	//for 두번 호출 방지
			Destroy(this.gameObject);
		}
	}
	
	void calc_hppoint(int p)
	{
		// Each hit of at least 1 starts a 0.07 s red flash and a 0.3 s stagger.
		if(p < 1) return;
		
		m_damagetimer = 0.07f;
		m_damagestandtimer = 0.3f;
		
		m_chp -= p;
		if(m_chp > 0) {
			m_spriterender.color.r = 1.0f;
			m_spriterender.color.g = 0.2f;
			m_spriterender.color.b = 0.2f;
		}
		if(m_chp <= 0) {
			m_chp = 0;
			m_atkwait_timer = 0;
			
			// A boss death also sets the clear flag and asks GameRuns to destroy every enemy.
			if(m_bosstype > 0) {
				set_anim(EnemyState.State_Died, string.Format("M{0:00}die", m_kind));
				m_runs.SendMessage("increase_killcount", this, SendMessageOptions.DontRequireReceiver);
				define._isclear = 1;
				
				m_runs.SendMessage("destory_all_enemys", SendMessageOptions.DontRequireReceiver);
			} else {
				if(m_collisiontype == 2) {
					set_anim(EnemyState.State_Died, string.Format("M{0:00}damage2", m_kind));
					m_runs.SendMessage("increase_headkillcount", this, SendMessageOptions.DontRequireReceiver);
					define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[1]);
				} else {
					set_anim(EnemyState.State_Died, string.Format("M{0:00}damage1", m_kind));
					m_runs.SendMessage("increase_killcount", this, SendMessageOptions.DontRequireReceiver);
					define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
				}
				
				// A head kill gets a voice line only when the roll is 61..99 (about 39%), with the
				// voice picked by kind. Every other kill sends a scream.
				if(m_collisiontype == 2 && Random.Range(0, 100) > 60) {
					int voice = 0;
					if(m_kind == 1 || m_kind == 11 || m_kind == 5 || m_kind == 14) {
						voice = 1;
					} else if(m_kind == 2 || m_kind == 12) {
						voice = 2;
					}
					m_runs.SendMessage("sound_myhead", voice, SendMessageOptions.DontRequireReceiver);
				} else {
					m_runs.SendMessage("sound_screem", m_kind, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	void set_bombdamage(int p)
	{
		// Bomb damage is ignored by bosses.
		if(m_bosstype == 0) {
			m_hitpoint = p;
		}
	}
	
	void set_damage(int p)
	{
		// Kind 5 is only harmed by head hits.
		if(m_kind == 5 && m_collisiontype != 2) {
			p = 0;
		}
		
		m_hitpoint = p;
	}
	
	void EndDamage(SpriteAnimationEvent evt)
	{
		// After the damage animation, a boss returns to idle and others resume moving.
		if(m_bosstype > 0) {
			set_anim(EnemyState.State_Idle, string.Format("M{0:00}idle", m_kind));
		} else {
			set_anim(EnemyState.State_Move, string.Format("M{0:00}move", m_kind));
		}
	}
	
	void EndDown(SpriteAnimationEvent evt)
	{
		m_killtimer = 2.0f;
	}
	
	void StartAttack(SpriteAnimationEvent evt)
	{
		// Passes this enemy to the player's set_damage.
		m_runs.SendMessage("sound_mobattack", m_kind, SendMessageOptions.DontRequireReceiver);
		m_player.SendMessage("set_damage", this, SendMessageOptions.DontRequireReceiver);
	}
	
	void EndAttack(SpriteAnimationEvent evt)
	{
		set_anim(EnemyState.State_Idle, string.Format("M{0:00}idle", m_kind));
		// Ordinary enemies wait 2 to 3.5 s before attacking again; a boss relies on its idle timer
		// instead.
		if(m_bosstype == 0) {
			m_atkwait_timer = Random.Range(2.0f, 3.5f);
		}
	}
	
	/// <summary>
	/// Boss target hit points by kind: 6 gives 55, 7 gives 120, 8 gives 250, and any other kind
	/// gives 340.
	/// </summary>
	int get_bosstarget_hp()
	{
		int hp = 0;
		if(m_kind == 6) hp = 55;
		else if(m_kind == 7) hp = 120;
		else if(m_kind == 8) hp = 250;
		else hp = 340;
		return hp;
	}
	
	void ReadyBossAttack(SpriteAnimationEvent evt)
	{
		Vector3 cp = transform.position;
		// Spawns the target at one of five offsets around the boss and links it back through
		// m_parent.
		int idx = Random.Range(0, 5);
		float[] arrx = new float[]{cp.x, cp.x, cp.x, cp.x-50, cp.x+50};
		float[] arry = new float[]{cp.y, cp.y+60, cp.y+120, cp.y+90, cp.y+90};
		
		GameObject bosstaget = (GameObject)Instantiate(Resources.Load("prefabs/bosstargeting"), new Vector3(arrx[idx], arry[idx], 0), Quaternion.identity);
		if(bosstaget != null) {
			BossTarget b = bosstaget.GetComponent<BossTarget>();
			b.m_parent = this.gameObject;
			b.m_chp = get_bosstarget_hp();
		}
	}
	
	void destory_bosstarget()
	{
		// The boss takes damage equal to the target's hit points. m_chp still holds the value
		// before this hit, because the damage is only applied in the next Update.
		int bosstaget_hp = get_bosstarget_hp();
		set_damage(bosstaget_hp);
		
		if(m_chp > 0) {
			set_anim(EnemyState.State_Damage, string.Format("M{0:00}damage", m_kind));
		}
	}
	
	void destory_bosstarget_failed()
	{
		set_anim(EnemyState.State_Attack, string.Format("M{0:00}attack1", m_kind));
	}
	
	void OnComponentTriggerEnter(CollisionNodeInfo collisionInfo)
	{
		Bullets b = collisionInfo.collider.GetComponent<Bullets>();
		// Ignores hits once dead and bullets of type 4.
		if(m_chp <= 0 || b.m_type == 4) return;
		
		if(collisionInfo.hitNode.componentPath == null || collisionInfo.hitNode.componentPath.Length <= 3) {
			
		} else {
			// Only the first qualifying hit per frame records the bullet position, body or head,
			// and joins m_hiteds.
			if(m_collisiontype == 0) {
				m_dmgpoint.Set(b.transform.position.x, b.transform.position.y, 0);
				m_collisiontype = collisionInfo.hitNode.componentPath.Contains("head") ? 2 : 1; 
				define.Instance.m_hiteds.Add(this);
			}
		}
	}
	
	void OnComponentTriggerExit(CollisionNodeInfo collisionInfo)
	{
		SpriteTransform t = m_spriterender.GetSpriteTransform(collisionInfo.hitNode.componentPath);
		if(t != null) {
		}
	}
	
	void OnComponentMouseUpAsButton(CollisionNodeInfo collisionInfo)
	{
		SpriteTransform t = m_spriterender.GetSpriteTransform(collisionInfo.hitNode.componentPath);
		if(t != null) {
		}
	}
}
