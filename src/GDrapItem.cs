/*
 * Animates a dropped pickup that floats up at 50 units per second while fading by 0.8 alpha per
 * second. Once fully transparent, it applies its reward and destroys itself. The item marker in
 * the object's name picks the reward: ammunition to the player, gold to the object tagged
 * GameRuns, or else the add_hpoint30 message to the player.
 */
using UnityEngine;
using EasyMotion2D;

public class GDrapItem : GObject {

    // Use this for initialization
    void Start()
    {
        m_spriterender = GetComponent<SpriteRenderer>();
        m_player = GameObject.FindWithTag("Player");
        m_runs = GameObject.FindWithTag("GameRuns");
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 v = transform.position;
        v.y += 50.0f*Time.deltaTime;
        transform.position = v;

        // From full opacity the fade takes 1.25 s (1 / 0.8), so the reward arrives that long after
        // the pickup appears.
        m_spriterender.color.a -= Time.deltaTime*0.8f;
        if (m_spriterender.color.a <= 0.0f)
        {
            m_spriterender.color.a = 0.0f;

            // Checks run in order with Contains, so the first marker found wins; a name containing
            // item10 would match item1.
            if (name.Contains("item0"))
            {
                m_player.SendMessage("add_bullets_num", 30, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item1"))
            {
                m_player.SendMessage("add_bullets_num", 50, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item2"))
            {
                m_player.SendMessage("add_bullets_num", 100, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item3"))
            {
                m_runs.SendMessage("add_gold", 100, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item4"))
            {
                m_runs.SendMessage("add_gold", 200, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item5"))
            {
                m_runs.SendMessage("add_gold", 500, SendMessageOptions.DontRequireReceiver);
            }
            else if (name.Contains("item6"))
            {
                m_runs.SendMessage("add_gold", 1000, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                m_player.SendMessage("add_hpoint30", SendMessageOptions.DontRequireReceiver);
            }

            Destroy(gameObject);
        }
    }

}
