/*
 * Tracks the health of one boss weak point. Trigger hits subtract the current attack value at
 * once, while bomb damage arrives through set_bombdamage and is applied on the next Update. When
 * health reaches zero, or the EndBossTargeting animation event fires, the parent gets the matching
 * message and the object destroys itself on its next Update. Hits play a sound and spawn a blood
 * effect at most once per 0.1 s window.
 */
using UnityEngine;
using EasyMotion2D;

public class BossTarget : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
	    
	}

    void calc_hitpoint(int p)
    {
        m_chp -= p;
        if (m_chp <= 0)
        {
            m_chp = 0;
            
            // Marks the object for removal, so the next Update destroys it.
            m_life = -1;
            m_parent.SendMessage("destory_bosstarget", SendMessageOptions.DontRequireReceiver);
        }
    }
	// Update is called once per frame
	void Update () {

        if (m_hitpoint > 0)
        {
            calc_hitpoint(m_hitpoint);
            m_hitpoint = 0;
        }

        if (m_damagetimer > 0.0f)
        {
            m_damagetimer -= Time.deltaTime;
            if(m_damagetimer <= 0.0f)
            {
                m_damagetimer = 0.0f;
                define.Instance.PlayWave(audio, m_snd);
                Instantiate(Resources.Load("prefabs/bloodeft"), transform.position, Quaternion.identity);
            }
        }
        

        if (m_life < 0)
        {
            // DestroyImmediate removes the object within this same frame.
            DestroyImmediate(gameObject);
        }
	}

    private void EndBossTargeting(SpriteAnimationEvent evt)
    {
        m_parent.SendMessage("destory_bosstarget_failed", SendMessageOptions.DontRequireReceiver);
        m_life = -1;
    }

    void OnTriggerEnter(Collider col)
    {
        if (m_damagetimer <= 0.0f)
        {
            // The timer starts only when idle, so a burst of hits within 0.1 s yields one sound
            // and effect, 0.1 s after the first hit.
            m_damagetimer = 0.1f;
        }
        
        calc_hitpoint(define._curatk);
    }
    void set_bombdamage(int p)
    {
        // Overwrites rather than adds, so two bomb messages in the same frame count once.
        m_hitpoint = p;
    }
    void OnTriggerExit(Collider collision)
    {
    }

    private int m_life = 1;
    private int m_hitpoint = 0;
    private float m_damagetimer = 0.0f;
    public int m_chp;
    public GameObject m_parent;

    public AudioClip m_snd;

   
}
