/*
 * Runs a pig that walks along y -264 from one side to the other, plays m_snd[0] every 3 s while
 * walking, and is destroyed once past x -150 or 550. Damage arrives as a stored amount
 * (set_damage, set_bombdamage) and is applied on the next Update through calc_hppoint. The first
 * hit only makes the pig flee at a higher random speed, later hits cost HP, and death drops a
 * random item prefab. Bullet contacts are added to define.Instance.m_hiteds, with the hit position
 * stored in m_dmgpoint.
 */
using UnityEngine;
using EasyMotion2D;

public class GPig : GObject
{
    /// <summary>
    /// Move walks and plays the periodic sound. RunAway begins at the first hit, and only in
    /// RunAway can HP drop.
    /// </summary>
    enum PigState
    {
        Move,
        RunAway
    }
    PigState m_pigstate;
    float m_kukutimer=0.0f;
    /// <summary>
    /// The sprite's starting colour, restored when the red hit flash ends.
    /// </summary>
    float[] m_origincolor = new float[3];

    // Use this for initialization
    void Start()
    {
        m_pigstate = PigState.Move;
        m_kind = 100;
        m_speed = 50.0f;
        m_spriterender = GetComponent<SpriteRenderer>();
        m_anim = GetComponent<SpriteAnimation>();
        m_collisioncomponent = GetComponent<CollisionComponent>();
        m_player = GameObject.FindWithTag("Player");
        m_runs = GameObject.FindWithTag("GameRuns");
        m_origincolor[0] = m_spriterender.color.r;
        m_origincolor[1] = m_spriterender.color.g;
        m_origincolor[2] = m_spriterender.color.b;

        //상하위치 결정/초기값 결정
        float x = Random.Range(0, 100) > 50 ? -100.0f : 480.0f;
        transform.position = new Vector3(x, -264.0f, 2.0f);
        //좌우 위치값 가감
        m_velocity.x = x < 0.0f ? 1.0f : -1.0f;
    }

    void OnDestroy()
    {
        m_origincolor = null;
    }

    // Update is called once per frame
    void Update ()
    {
        // Damage applies only while m_chp is above 0. The stored amount is then cleared so each
        // hit counts once.
        if (m_chp > 0)
        {
            if (m_hitpoint > 0)
            {
                calc_hppoint(m_hitpoint);
                m_hitpoint = 0;
            }
        }

        if (m_damagetimer > 0.0f)
        {
            m_damagetimer -= Time.deltaTime;
            if (m_damagetimer <= 0.0f)
            {
                m_damagetimer = 0.0f;
                m_spriterender.color.r = m_origincolor[0];
                m_spriterender.color.g = m_origincolor[1];
                m_spriterender.color.b = m_origincolor[2];
            }
        }
        if(m_pigstate==PigState.Move)
	{
            // The timer starts at 0, so the sound plays on the first frame and then every 3 s.
            m_kukutimer -= Time.deltaTime;
            if (m_kukutimer <= 0.0f)
	    {
                define.Instance.PlayWave(audio, m_snd[0]);
                m_kukutimer = 3.0f;
            }
        }

        Vector3 pos = transform.position;
        pos.x += m_velocity.x * m_speed * Time.deltaTime;
        transform.position = pos;
        // Mirrors the sprite to face its direction: x scale is -1 when moving right.
        float left = m_velocity.x > 0.0f ? -1.0f : 1.0f;
        transform.localScale = new Vector3(left, 1.0f, 1.0f);

        // Pigs lower on screen (larger |y|) get smaller depth values.
        m_spriterender.depth = define.screenheight - (int)Mathf.Abs(transform.position.y);
        if (transform.position.x < -150)//컨테이너 끝범위 비교 
        {
            //파괴
            Destroy(this.gameObject);
        }
        else if (transform.position.x > 550)
        {
            //파괴
            Destroy(this.gameObject);
        }
    }

    void calc_hppoint(int p)
    {
        if (m_chp > 0)
	{
            // Every call flashes the sprite red for 0.07 s, even for zero damage.
            m_damagetimer = 0.07f;
            m_damagestandtimer = 0.3f;
            m_spriterender.color.r = 1.0f;
            m_spriterender.color.g = 0.2f;
            m_spriterender.color.b = 0.2f;
        }

        if (p < 1)
            return;

        // On the first hit there is a 19-in-100 chance (81..99) to turn around, then the pig flees
        // at 220–270 units/s with the damage clip. This hit costs no HP.
        if (m_pigstate != PigState.RunAway)
	{
            define.Instance.PlayWave(audio, m_snd[1]);
            if (Random.Range(0, 100) > 80)
            {
                m_velocity.x *= -1.0f;
            }
            set_anim(PigState.RunAway, "Pigdamage");
            m_speed = Random.Range(220.0f, 270.0f);
        }
	else if (m_pigstate == PigState.RunAway)
	{
            m_chp -= p;
	    //HP점검
            if (m_chp <= 0.0f)//죽음
	    {
		m_chp=0;
		//보물효과
		int bootynum=0;
                // Random.Range(1,101) gives 1..100, so the odds are item0 23%, item1 10%, item2
                // 5%, item3 22%, item4 10%, item5 5%, item6 2% and item7 23%. The item spawns 70
                // units above the pig.
                int rd2 = Random.Range(1, 101);
                if (rd2 <= 23)//0^1+23
                {
                    bootynum = 0;
                }
                else if (rd2 <= 33)//10^1
                {
                    bootynum = 1;
                }
                else if (rd2 <= 38)//5^6,^4
                {
                    bootynum = 2;
                }
                else if (rd2 <= 60)//22^5
                {
                    bootynum = 3;
                }
                else if (rd2 <= 70)//10^0
                {
                    bootynum = 4;
                }
                else if (rd2 <= 75)//5^2
                {
                    bootynum = 5;
                }
                else if (rd2 <= 77)//2^7
                {
                    bootynum = 6;
                }
                else //23^2
                {
                    bootynum = 7;
                }
                //보물생성
                Vector3 botpos = transform.position;
                Instantiate(Resources.Load(string.Format("prefabs/item{0}",bootynum)), new Vector3(botpos.x, botpos.y + 70.0f, botpos.z), Quaternion.identity);
            }
        }
    }

    void set_bombdamage(int p)
    {
        m_hitpoint = p;
    }

    void set_anim(PigState state, string anim)
    {
        // Switches state and clip, then points the collision component at the clip with the same
        // name so hit areas follow the animation. If no clip matches, the old one stays.
        m_pigstate = state;
        m_anim.StopAll();
        m_anim.Play(anim);

        SpriteAnimationClip[] clips = SpriteAnimationUtility.GetAnimationClips(m_anim);

        foreach (SpriteAnimationClip i in clips)
        {
            if (i.name.CompareTo(anim) == 0)
            {
                m_collisioncomponent.basicBoneClip = i;
                break;
            }
        }
    }

    void set_damage(int p)
    {
        m_hitpoint = p;
    }

    void OnComponentTriggerEnter(CollisionNodeInfo collisionInfo)
    {
        // The collider must carry Bullets. Bazooka bullets (m_type 4) are ignored, and other
        // bullets register only on nodes whose componentPath is longer than 3 characters.
        Bullets bullet = collisionInfo.collider.GetComponent<Bullets>();

        if (m_chp <= 0 || bullet.m_type == 4)
            return;

    	if(collisionInfo.hitNode.componentPath!=null && collisionInfo.hitNode.componentPath.Length>3)
    	{
    	    m_dmgpoint.Set(bullet.transform.position.x, bullet.transform.position.y,0.0f);
    	    define.Instance.m_hiteds.Add(this);
    	}
    }

}
