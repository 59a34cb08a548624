/*
 * Gives each shot object a short fixed lifetime, 0.1 s or 2 s for type 4, after which it destroys
 * itself. It relays sprite animation events to the player object as attack_bomb, or as
 * attack_bazooka carrying the shot's 2D position. Its draw depth comes from its z position at
 * start, truncated to an int.
 */
using UnityEngine;
using EasyMotion2D;

public class Bullets : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        m_player = GameObject.FindWithTag("Player");
        m_spriterender = GetComponent<SpriteRenderer>();
        m_spriterender.depth = (int)transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        float waittime = 0.1f;
        if (m_type == 4)
        {
            waittime = 2.0f;
        }

        m_lifetimer += Time.deltaTime;
        if (m_lifetimer > waittime)
        {
            m_lifetimer = 0.0f;
            m_life = -1;
        }

        if (m_life < 0)
        {
            DestroyImmediate(gameObject);
        }
    }

    private void StartBombAttack(SpriteAnimationEvent evt)
    {
        m_player.SendMessage("attack_bomb", SendMessageOptions.DontRequireReceiver);
    }
    
    private void StartBazookaAttack(SpriteAnimationEvent evt)
    {
        m_player.SendMessage("attack_bazooka", new Vector2(transform.position.x, transform.position.y), SendMessageOptions.DontRequireReceiver);
    }

    private int m_life = 1;

    private SpriteRenderer m_spriterender;
    private float m_lifetimer = 0.0f;
    private GameObject m_player;

    public int m_type;
}
