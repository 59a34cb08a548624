using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Shared fields for moving, damageable field objects; the virtual-looking methods are empty here.
/// </summary>
public class GObject : MonoBehaviour {

    protected SpriteRenderer m_spriterender = null;
    protected SpriteAnimation m_anim = null;
    protected CollisionComponent m_collisioncomponent = null;
    protected GameObject m_player = null;
    protected GameObject m_runs = null;
    
    /// <summary>
    /// Damage queued by hits and processed in the subclass's Update.
    /// </summary>
    protected int m_hitpoint=0;
    //적 카인드
    protected int m_kind = 0;
    protected float m_damagetimer = 0.0f;  //데미지 몹만 
    protected float m_damagestandtimer = 0.0f;
    protected int m_life = 1;
    protected Vector3 m_velocity=new Vector3();                  //속도(이동벡터)
    public AudioClip[] m_snd;
    public int m_idnr=0;//모든 오브젝트 어싸인 부여번호
    public float m_speed = 20.0f;                    //스피드
    public int m_mhp= 0;
    public int m_chp = 0;
    public int m_atk = 0;
    public Vector3 m_dmgpoint = new Vector3(0.0f, 0.0f, 0.0f);

    // Use this for initialization
    void Awake () 
    {
    }
	void Start ()
	{
    }
    // Update is called once per frame
    void Update ()
    {
    }

    void set_damage(int p)
    {
    }
}
