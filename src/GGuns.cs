/*
 * Drives the player's gun. It moves a target reticle by touch (or by arrow keys in debug mode),
 * aims the gun sprite at it, and manages five gun types, each with a magazine (m_bulletlastcount)
 * fed from a shared reserve (m_bulletcount). The sprite animation paces firing: StartShoot and
 * EndShoot are animation events that spawn bullets and loop the clip, and EndRelode refills the
 * magazine when a reload clip ends. UI buttons reach it through SendMessage to OnClickUpGameRun
 * and OnClickDownGameRun, and set_damage takes a GEnemy's m_atk. Update acts only while m_state is
 * 0, and death sets it to 4.
 */
using UnityEngine;
using EasyMotion2D;

public class GGuns : MonoBehaviour
{
    SpriteAnimation m_anim = null;
    SpriteAnimation m_animtarget = null;
    SpriteAnimationState m_anistate = null;
    /// <summary>
    /// GunType values double as indexes into the per-gun arrays, the animation names
    /// "Weapon00".."Weapon04" and m_snd, so their order must stay fixed.
    /// </summary>
    enum GunType
    {
        HandGun,                   //반자동권총
        AutoMaticRifle,            //자동소총
        ShotGun,                   //샷건
        MachineGun,                //개틀링기관총
        Bazooka                    //바주카포
    };
    GunType m_type = GunType.HandGun;

    public GameObject m_target = null;

    /// <summary>
    /// 1 while fire is held. Update rewrites it each frame from touches inside m_rcshot.
    /// </summary>
    int m_isshooting = 0;
    /// <summary>
    /// Indexes 0–4 are the firing sounds per GunType, 5 plays on reload and swap, 6 on bomb and
    /// bazooka hits, and 7 on game over.
    /// </summary>
    public AudioClip[] m_snd;

    /// <summary>
    /// Shots per magazine for each GunType. The magazine holds this many shots times m_bulletuseno
    /// rounds, e.g. shotgun 6 × 5 = 30. Start raises the first four entries by upgrade level.
    /// </summary>
    int[] m_bulletreloadno = new int[] { 12, 30, 6, 30, 1 };
    int[] m_bulletuseno = new int[] { 1, 1, 5, 3, 20 };     //총탄별 사용탄수
    /// <summary>
    /// Base attack per GunType. get_atkpoint adds the upgrade bonus on top.
    /// </summary>
    int[] m_bulletatk= new int[] { 10,10,50,30,150 };

    public UIImageButton[] m_butSwap;
    public UILabel m_bulletlabel = null;
    public UILabel m_bulletLastlabel = null;
    public UISlider m_hpgauge = null;
    public UILabel m_hplabel = null;
    public UISprite[] m_bulletnumboard = null;

    int m_chp, m_mhp;
    /// <summary>
    /// 0 while playing. Update, StartShoot and the button handlers do nothing in any other state.
    /// </summary>
    int m_state = 0;

    /// <summary>
    /// Reserve rounds. Handgun shots and reloads never draw from it.
    /// </summary>
    int m_bulletcount = 0;
    /// <summary>
    /// Rounds in the current magazine, counted in rounds rather than shots.
    /// </summary>
    int m_bulletlastcount = 0;
    /// <summary>
    /// 1 from the start of a reload clip until EndRelode. It blocks swapping, manual reloads and
    /// the periodic reload check.
    /// </summary>
    int m_isreloading = 0;

    float m_damage_timer = 0;

    GameObject m_flash_red = null;
    bool m_pause = false;

    /// <summary>
    /// m_shootsound limits the fire sound to once per shot cycle. EndShoot, EndRelode and
    /// set_guntype clear both flags.
    /// </summary>
    bool m_shootsound = false;
    bool m_shootting = false;

    float m_reloadalarm_timer = 0.0f;
    public UISprite m_reloadalarm = null;
    float m_checkreload_timer = 0.0f;

    GameObject m_runs = null;
    
    Vector2 m_touchpoint= new Vector2(0.0f,0.0f);
    /// <summary>
    /// Screen-space area of the fire button, scaled in Start by define.ratiox and define.ratioy.
    /// </summary>
    Rect m_rcshot;

    void Awake()
    {
        // Game data is read in Awake so define's upgrade levels and settings are ready before
        // Start uses them.
        define.Instance.read_information();
    }

    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = true;
        m_runs = GameObject.FindWithTag("GameRuns");

        m_anim = GetComponent<SpriteAnimation>();
        // m_target must be assigned. Its SpriteAnimation plays the Target clips that mirror the
        // gun's firing state.
        m_animtarget = m_target.GetComponent<SpriteAnimation>();

        m_flash_red = (GameObject)Instantiate(Resources.Load("prefabs/flash_red"));
        m_rcshot = new Rect(370 * define.ratiox, 3 * define.ratioy, 110 * define.ratiox, 72 * define.ratioy);

        //업그레이드 리로드 탄수 증가
        int[] gun_add_basic = { 1, 3, 1, 3, 1 };
        // Only the first four guns get bigger magazines, so the bazooka stays at 1. Multiplying
        // before dividing makes the gain exactly level × gun_add_basic, e.g. a rifle at level 2
        // gains 6 shots (30 → 36).
        for (int i = 0; i < 4; i++)
        {
            m_bulletreloadno[i] += define._upgradGunLv[i] * (m_bulletuseno[i] * gun_add_basic[i]) / m_bulletuseno[i];
        }

        // Max HP gains 20 per level of the second stat above 1, and play starts at full HP.
        m_mhp=m_chp = define._mhp + (define._upgradStateLv[1]-1) * 20;
        m_bulletlastcount=m_bulletreloadno[0];
        // The reserve starts at 100 plus 30 per level of the first stat above 1, so level 1 gives
        // exactly 100.
        m_bulletcount = 100 + (define._upgradStateLv[0]-1) * 30;
        define._curatk = get_atkpoint(0);

        // Only the handgun's swap button shows at first. set_guntype later shows the button that
        // matches the current gun.
        for (int i = 1; i < 5; i++)
        {
            m_butSwap[i].gameObject.SetActiveRecursively(false);
        }

        set_labeltext();

        m_flash_red.active = false;
        
        // Board 0 is shown for the handgun, and board 1 plus the reserve label for the other guns,
        // matching set_guntype.
        m_bulletnumboard[0].gameObject.SetActiveRecursively(true);
        m_bulletnumboard[1].gameObject.SetActiveRecursively(false);
        
        m_bulletlabel.gameObject.SetActiveRecursively(false);
        m_reloadalarm.gameObject.SetActiveRecursively(false);
        set_anim(string.Format("Weapon{0:00}idle", (int)m_type));
    }

    /// <summary>
    /// Adds 10% of the base attack per upgrade level (5% for the bazooka), truncated to int. A
    /// shotgun at level 2 gives 50 + 10 = 60, and a bazooka at level 2 gives 150 + 15 = 165.
    /// </summary>
    int get_atkpoint(int wtype)
    {
        int tatk=m_bulletatk[wtype];
        if(wtype==4)
        {
            tatk+=(int)(define._upgradGunLv[wtype] * m_bulletatk[wtype]*0.05f);
        }
        else
        {
            tatk+=(int)(define._upgradGunLv[wtype] * m_bulletatk[wtype]*0.1f);
        }
        return tatk;
    }

    /// <summary>
    /// Scales clip speed by stat level. Reload clips (names containing "relode") use the third
    /// stat, the plain firing clips "Weapon00".."Weapon04" use the fourth, and idle clips keep
    /// their speed. Levels must be 1 to 4 to index the arrays.
    /// </summary>
    void set_reload_rate_speed(string animname)
    {
	    float[] reload_speed={1.0f,1.1f,1.2f,1.3f};
	    float[] shoot_rate = { 1.0f, 1.15f, 1.3f,1.45f };

	    m_anistate = m_anim[animname];
	    if (m_anistate != null)
        {
		    if(animname.Contains("relode")==true)
		    {
                m_anistate.speed = shoot_rate[define._upgradStateLv[2] - 1];
		    }
		    else if (animname.CompareTo("Weapon00")==0 || animname.CompareTo("Weapon01")==0 || 
			    animname.CompareTo("Weapon02")==0 || animname.CompareTo("Weapon03")==0 || animname.CompareTo("Weapon04")==0)
            {
                m_anistate.speed = reload_speed[define._upgradStateLv[3] - 1];
		    }
        }
    }

    /// <summary>
    /// Refreshes the reserve label, the magazine label (current/capacity in rounds) and the HP
    /// gauge and label. The gauge is capped at 1 for when HP is above max.
    /// </summary>
    void set_labeltext()
    {
	    int gt = (int)m_type;
        m_bulletlabel.text = string.Format("{0}", m_bulletcount);
	    int reloadcount = m_bulletreloadno[gt]*m_bulletuseno[gt];
	    m_bulletLastlabel.text=string.Format("{0}/",m_bulletlastcount)+string.Format("{0}",reloadcount);
	    float gaugevalue = (float)m_chp / (float)m_mhp;
        if (gaugevalue > 1.0f)
            gaugevalue = 1.0f;
        m_hpgauge.sliderValue = gaugevalue;
        m_hplabel.text = string.Format("{0}/", m_chp) + string.Format("{0}", m_mhp);
    }

    /// <summary>
    /// Cycles to the next gun whose upgrade level is above 0, wrapping from Bazooka to HandGun. For
    /// example, from ShotGun with MachineGun at level 0 and Bazooka at 1, it picks Bazooka.
    /// </summary>
    void set_guntype()
    {
	    m_shootting=false;
	    m_shootsound=false;
	    int num=(int)m_type;
	    while(true)
	    {
		    num++;
		    if(num>(int)GunType.Bazooka)
		    {
			    num=(int)GunType.HandGun;
		    }
		    if(define._upgradGunLv[num] > 0)
			    break;
	    }
	    // The old magazine goes back to the reserve (handgun rounds excepted), then EndRelode
	    // loads the new gun from the reserve. m_type must change before that call so the refill
	    // uses the new gun's sizes.
	    if(num!=(int)m_type)
	    {
		    if(m_type>GunType.HandGun)
		    {
			    m_bulletcount+=m_bulletlastcount;
		    }
		    m_bulletlastcount=0;
		    m_type=(GunType)num;
		    set_anim(string.Format("Weapon{0:00}idle",(int)m_type));
		    define.Instance.PlayWave(audio, m_snd[5]);
		    EndRelode(null);
		    for (int i = 0; i < 5; i++)
		    {
			    m_butSwap[i].gameObject.SetActiveRecursively((int)m_type == i);
		    }
		    define._curatk = get_atkpoint((int)m_type);
		    if (m_type == GunType.HandGun)
		    {
			    m_bulletnumboard[0].gameObject.SetActiveRecursively(true);
			    m_bulletnumboard[1].gameObject.SetActiveRecursively(false);
			    m_bulletlabel.gameObject.SetActiveRecursively(false);
		    }
		    else
		    {
			    m_bulletnumboard[1].gameObject.SetActiveRecursively(true);
			    m_bulletnumboard[0].gameObject.SetActiveRecursively(false);
			    m_bulletlabel.gameObject.SetActiveRecursively(true);
		    }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_state == 0)
        {
            bool is_shoot = false;
	        // While paused, touches are ignored and the target stays where it is.
	        if(Input.touchCount > 0 && !m_pause)
            {
                Touch touch = Input.touches[0];
                
                // The leftmost touch steers the target, so a second finger further right, such as
                // on the fire button, does not move it. Any touch inside m_rcshot marks the frame
                // as shooting.
                foreach(Touch t in Input.touches)
                {
                    m_touchpoint.Set(t.position.x, t.position.y);
                    if (t.position.x < touch.position.x)
                    {
                        touch = t;
                    }
                    if (m_rcshot.Contains(m_touchpoint) == true)
                        is_shoot = true;
                }

                Vector3 pos = m_target.transform.position;
                // The target moves by the touch delta, doubled while the finger is moving, so a
                // 10-pixel drag moves it 20 units.
                if(touch.phase==TouchPhase.Began)
                {
                    pos.x += touch.deltaPosition.x;
                    pos.y += touch.deltaPosition.y;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    pos.x += touch.deltaPosition.x * 2.0f;
                    pos.y += touch.deltaPosition.y * 2.0f;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                }

                // Keeps the target within x 20..460 and y -260..-20.
                if(pos.x<20.0f)
                    pos.x=20.0f;
                if(pos.y>-20.0f)
                    pos.y=-20.0f;
                if(pos.x>460.0f)
			        pos.x=460.0f;
                if(pos.y< -260.0f)
			        pos.y=-260.0f;
                m_target.transform.position = pos;
	        }
	        // Shooting stays on only while some touch is inside m_rcshot, and it drops to 0 when
	        // there are no touches.
	        m_isshooting = is_shoot ? 1 : 0;
	        if(m_damage_timer>0.0f)
            {
		        // The flash shows when the remaining time in hundredths is a multiple of 3. For
		        // example, 0.30 s gives 30 (shown) and 0.31 s gives 31 (hidden).
		        int timer = (int)(m_damage_timer*100.0f);
                m_flash_red.active = timer % 3 == 0;
                m_damage_timer -= Time.deltaTime;
                if (m_damage_timer <= 0.0f)
		        {
			        m_flash_red.active = false;
			        m_damage_timer = 0.0f;
		        }
	        }
	        if(m_reloadalarm_timer>0.0f)
            {
                m_reloadalarm_timer -= Time.deltaTime;
                if (m_reloadalarm_timer <= 0.0f)
		        {
                    // When the alarm lapses and the tutorial flag is 0, GameRuns is asked for
                    // tutorial step 2.
                    if (define._tutorial1 == 0)
                    {
                        m_runs.SendMessage("enable_tutorialno", 2, SendMessageOptions.DontRequireReceiver); 
                    }            
                    m_reloadalarm_timer = 0.0f;
                    m_reloadalarm.gameObject.SetActiveRecursively(false);
                }
	        }
	        //리로딩이 아닐때 0.5초에 한번은 리로드 체크
	        if(m_isreloading==0)
            {
                // Runs check_reload every 0.5 s, so the manual-reload alarm can reappear.
                m_checkreload_timer += Time.deltaTime;
                if (m_checkreload_timer > 0.5f)
		        {
			        m_checkreload_timer=0.0f;
			        check_reload();
		        }
	        }
	        //디버그모드
            if (define.debug == true && m_pause==false)
            {
                Vector3 pos = m_target.transform.position;
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    pos.x-=5;
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    pos.x+=5;
                }
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    pos.y+=5;
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
                    pos.y-=5;
                }

                if(pos.x<20.0f)
                    pos.x=20.0f;
                if(pos.y>-20.0f)
                    pos.y=-20.0f;
                if(pos.x>460.0f)
			        pos.x=460.0f;
                if(pos.y< -260.0f)
			        pos.y=-260.0f;

                if (Input.GetKeyDown(KeyCode.S) == true)
                {
                    int gt = (int)m_type;
                    int usebullets = m_bulletuseno[(int)m_type];
                    // A reload needs a magazine below capacity and a reserve of at least one shot.
                    if (m_bulletlastcount < m_bulletreloadno[gt] * m_bulletuseno[gt] && m_bulletcount >= usebullets)
                    {
                        if (m_type > GunType.HandGun)
                        {
                            m_bulletcount += m_bulletlastcount;
                        }
                        m_bulletlastcount = 0;
                        m_isreloading = 1;
                        set_anim(string.Format("Weapon{0:00}relode", gt));
                        define.Instance.PlayWave(audio, m_snd[5]);
                    }
                }
                
                if (Input.GetMouseButtonUp(0) == true)
                {
                    m_isshooting = 0;
                }
                m_target.transform.position = pos;
            }
	
	        //가상표적과의 각도계산
            float dx = this.transform.position.x - m_target.transform.position.x;
            float dy = this.transform.position.y - m_target.transform.position.y;
	        // Clamping to -120..-60 and adding 90 keeps the gun's z rotation between -30 and 30
	        // degrees.
	        float angle=-define.Instance.get_angle(1.0f,0.0f,dx,dy)*Mathf.Rad2Deg;
            if (angle > -60.0f)
                angle = -60.0f;
            if (angle < -120.0f)
                angle = -120.0f;
            this.transform.rotation = Quaternion.AngleAxis(angle+90.0f, Vector3.forward);
        }
    }
    
    void OnUpdateAnimation(SpriteAnimation ani)
    {

    }

    /// <summary>
    /// Animation event at the firing frame. It spawns a bullet at the target if the magazine
    /// allows, and otherwise drops to idle.
    /// </summary>
    void StartShoot(SpriteAnimationEvent evt)
    {
        m_shootting = true;
        // After death the held fire is released and no bullet spawns.
        if (m_state > 0)
        {
            m_isshooting = 0;
            return;
        }
        int gt = (int)m_type;
        bool ishave=create_bullet(m_target.transform.position);
        if (ishave == true)
        {
            // The sound and the muzzle prefab (bulleteft0..3, none for the bazooka) play once
            // until EndShoot clears the flag.
            if (m_shootsound == false)
            {
                define.Instance.PlayWave(audio, m_snd[gt]);
                m_shootsound=true;
                if (m_type < GunType.Bazooka)
                {
                    Instantiate(Resources.Load(string.Format("prefabs/bulleteft{0}", gt)), m_target.transform.position, Quaternion.identity);
                }
            }
        }
        else
        {
            set_anim(string.Format("Weapon{0:00}idle", (int)m_type));
        }
        check_reload();
    }

    /// <summary>
    /// Animation event at the end of a firing clip. If fire is still held and no reload has begun,
    /// the clip restarts, which loops the firing; otherwise the target returns to idle.
    /// </summary>
    void EndShoot(SpriteAnimationEvent evt)
    {
        m_shootting=false;
        m_shootsound=false;
	    if(m_isshooting==1)
	    {
		    if(m_isreloading==0)	
                set_anim(string.Format("Weapon{0:00}", (int)m_type));
	    }
	    else
	    {
            m_animtarget.StopAll();
            m_animtarget.Play(string.Format("Target{0:00}idle", (int)m_type));
        }
    }

    void check_reload()
    {
	    // In manual-reload mode only, this shows the alarm when the magazine cannot cover one more
	    // shot but the reserve can.
	    if(define._autoreload==0)	//수동장전
	    {
		    int usebullets=m_bulletuseno[(int)m_type];
		    if(m_bulletlastcount<usebullets && m_bulletcount>=usebullets)
		    {
                m_reloadalarm_timer=0.2f;//1/5sec
                m_reloadalarm.gameObject.SetActiveRecursively(true);
            }
	    }
    }

    //재장전 끝
    void EndRelode(SpriteAnimationEvent evt)
    {
	    // Animation event at the end of a reload clip, also called by set_guntype. The magazine is
	    // filled with whole shots from the reserve: a shotgun with capacity 30 and 27 in reserve
	    // loads 25 and leaves 2. The handgun always ends with a full magazine and keeps its
	    // reserve.
	    m_shootting=false;
	    m_shootsound=false;
	    int gt=(int)m_type;
	    if(m_type==GunType.HandGun || m_bulletcount>=m_bulletuseno[gt])
	    {
		    int bulletuse=m_bulletuseno[gt]*m_bulletreloadno[gt];
		    if(bulletuse>m_bulletcount)
			    bulletuse=m_bulletcount;
		    m_bulletlastcount=bulletuse/m_bulletuseno[gt]*m_bulletuseno[gt];
		    if(m_type>GunType.HandGun)
		    {
			    m_bulletcount-=m_bulletlastcount;
		    }
		    if(m_bulletcount<0)	//오차수정
			    m_bulletcount=0;
		    m_isreloading=0;
		    // Resumes the firing clips on gun and target if fire is still held, and otherwise
		    // idles both.
		    if (m_isshooting == 1)
		    {
                set_anim(string.Format("Weapon{0:00}", (int)m_type));
                m_animtarget.StopAll();
                m_animtarget.Play(string.Format("Target{0:00}", (int)m_type));
		    }
		    else
		    {
                set_anim(string.Format("Weapon{0:00}idle", (int)m_type));
                m_animtarget.StopAll();
                m_animtarget.Play(string.Format("Target{0:00}idle", (int)m_type));
            }
            if (m_type == GunType.HandGun)
                m_bulletlastcount=m_bulletreloadno[0];
	    }
	    set_labeltext();
    }

    //총알갯수검사
    bool create_bullet(Vector3 pos)
    {
	    /*무기별 총알소비 갯수*/
	    int usebullets=m_bulletuseno[(int)m_type];
	    // A bullet fires only with rounds for one shot and HP above 0. On false, StartShoot falls
	    // back to idle.
	    if(m_bulletlastcount >= usebullets && m_chp>0)
	    {
		    pos.z=1;
		    GameObject obj = null;
		    if(m_type==GunType.Bazooka)
		    {
				    obj=(GameObject)Instantiate(Resources.Load("prefabs/bazooka"),pos,Quaternion.identity);
		    }
		    else
		    {
			    obj=(GameObject)Instantiate(Resources.Load("prefabs/bullets"),pos,Quaternion.identity);
		    }
		    if(obj!=null)
            {
			    obj.transform.position = pos;
			    Bullets script = obj.GetComponent<Bullets>();
			    // The spawned bullet is tagged with the firing gun's type.
			    script.m_type=(int)m_type;
		    }
            m_bulletlastcount-=usebullets;
            set_labeltext();

            // In auto-reload mode, a reload starts as soon as the magazine cannot cover the next
            // shot. For example, a machine gun with 2 rounds left (3 per shot) returns those 2 to
            // the reserve first.
            if (define._autoreload > 0)//자동장전
		    {
			    if(m_bulletlastcount<usebullets)
			    {
				    if(m_bulletcount >=usebullets || m_type==GunType.HandGun)
				    {
					    if(m_type>GunType.HandGun)
					    {
						    m_bulletcount+=m_bulletlastcount;
					    }
					    m_bulletlastcount=0;
					    m_isreloading=1;
                        set_anim(string.Format("Weapon{0:00}relode", (int)m_type));
                        define.Instance.PlayWave(audio, m_snd[5]);
				    }
			    }
		    }
		    return true;
	    }
	    return false;
    }

    /// <summary>
    /// Applies the upgrade speed to the clip's state, then restarts the gun animation on that clip.
    /// </summary>
    void set_anim(string animname)
    {
        set_reload_rate_speed(animname);
        m_anim.StopAll();
        m_anim.Play(animname);
    }

    void set_damage(GEnemy clt)
    {
	    //일반피격
	    if(define._isclear>0 || m_chp<=0)
		    return;
        m_chp -= clt.m_atk;
	    //진동
	    if(define._viarate>0)
        {
            Handheld.Vibrate();
	    }
        if (m_chp <= 0)
        {
            m_chp = 0;
            m_state = 4;
		    m_runs.SendMessage("start_gameover", SendMessageOptions.DontRequireReceiver); 
            Instantiate(Resources.Load("prefabs/gameover"));
            define.Instance.PlayWave(this.audio, m_snd[7]);
        }

        float gaugevalue = (float)m_chp / (float)m_mhp;
	    if(gaugevalue>1.0f)
		    gaugevalue=1.0f;
	    m_hpgauge.sliderValue=gaugevalue;
        m_hplabel.text = string.Format("{0}/", m_chp) + string.Format("{0}", m_mhp);
        m_damage_timer = 0.5f;
    }
    
    void add_bullets_num(int count)
    {
	    m_bulletcount+=count;
        set_labeltext();
    }

    //보따리30%회복
    void add_hpoint30()
    {
	    // Heals 30% of max HP, truncated and capped at max. A max of 130 heals 39.
	    int deltahp=(int)(m_mhp*0.3f);
	    m_chp+=deltahp;
	    if(m_chp>m_mhp)
		    m_chp=m_mhp;

        set_labeltext();

    }

    void attack_bomb()
    {
        define.Instance.PlayWave(audio, m_snd[6]);
	    // Sends 500 damage through set_bombdamage to every object tagged Mob.
	    int atkpoint=500;
	    GameObject[] obj=GameObject.FindGameObjectsWithTag("Mob");		 
	    if(obj!=null && obj.Length>0)
	    {
		    foreach(GameObject i in obj)
		    {
			    i.SendMessage("set_bombdamage",atkpoint,SendMessageOptions.DontRequireReceiver);
		    }
	    }
    }

    void attack_bazooka(Vector2 pos)
    {
        define.Instance.PlayWave(this.audio, m_snd[6]);
	    // Hits each Mob within 100 units of pos in x/y with the bazooka's base attack of 150,
	    // without the upgrade bonus from get_atkpoint.
	    int atkpoint=m_bulletatk[4];
	    GameObject[] obj=GameObject.FindGameObjectsWithTag("Mob");		 
	    if(obj!=null && obj.Length>0)
	    {
            Vector2 targetpos=new Vector2(0.0f,0.0f);
            Vector2 dist= new Vector2(0.0f,0.0f);
		    foreach(GameObject i in obj)
		    {
				targetpos.Set(i.transform.position.x,i.transform.position.y);
                dist = targetpos - pos;
			    if(dist.magnitude<100)
			    {
				    i.SendMessage("set_bombdamage",atkpoint,SendMessageOptions.DontRequireReceiver);
			    }
		    }
	    }
    }
    
    void set_state(int state)
    {
        m_state = state;
    }

    void set_pause(bool flag)
    {
        m_pause = flag;
    }

    void OnGUI()
    {

    }
    
    //총 바꾸기
    void onClickGunSwap()
    {
        // Swapping is refused while paused, while reloading or while fire is held.
        if (m_pause == true || m_isreloading>0)
            return;
	    if(m_isshooting==0)
	    {
		    set_guntype();
	    }
    }
    
    /*총알장전*/
    void onClickReloadBullet()
    {
	    if(m_isreloading>0)
		    return;
	    int gt=(int)m_type;
	    int usebullets=m_bulletuseno[(int)m_type];
	    // A reload needs a magazine below capacity and either one shot in reserve or the handgun.
	    // The magazine goes back to the reserve (handgun excepted), and EndRelode refills it when
	    // the clip ends.
	    if(m_bulletlastcount<m_bulletreloadno[gt]*m_bulletuseno[gt])
	    {
		    if(m_bulletcount>=usebullets || m_type==GunType.HandGun)
		    {
			    if(m_type>GunType.HandGun)
			    {
				    m_bulletcount+=m_bulletlastcount;
			    }
			    m_bulletlastcount=0;
			    m_isreloading=1;
		        set_anim(string.Format("Weapon{0:00}relode", (int)m_type));
                define.Instance.PlayWave(this.audio, m_snd[5]);
		    }
	    }
    }

    void OnClickUpGameRun(string type)
    {
        // Ignored while Time.timeScale is 0.
        if (Time.timeScale == 0.0f)
            return;
	    if(m_state==0)
	    {
		    if(type.CompareTo("butW")==0)
		    {
			    onClickGunSwap();
		    }
	    }
    }

    void OnClickDownGameRun(string type)
    {
	    if(m_state==0)
	    {
		    if(type.CompareTo("butReload")==0)
		    {
			    onClickReloadBullet();
		    }
		    else if(type.CompareTo("ButtonShootGun")==0 && m_isshooting==0 && m_pause==false && m_shootting==false)
		    {
			    // The fire clips start only when not reloading, when alive, and with either the
			    // handgun or one shot in the magazine. Otherwise only m_isshooting is set, and
			    // check_reload may show the alarm.
			    m_isshooting=1;
			    if(m_isreloading==0 && m_chp>0)
			    {
				    check_reload();
				    if(m_type==GunType.HandGun || m_bulletlastcount>=m_bulletuseno[(int)m_type])
				    {
					    set_anim(string.Format("Weapon{0:00}", (int)m_type));
					    m_animtarget.StopAll();
                        m_animtarget.Play(string.Format("Target{0:00}", (int)m_type));
				    }
			    }
		    }
	    }
    }
}
