/*
 * Forwards NGUI events by the object's own name. Clicks go to both the Player and GameRuns objects
 * as OnClickUpGameRun, presses go only to Player as OnClickDownGameRun, and check-box toggles go
 * to GameRuns. Input is ignored during an AutoFade. It also relays the end of the clear, game-over
 * and warning animations to GameRuns.
 */
using UnityEngine;
using EasyMotion2D;

public class GameRunsButton : MonoBehaviour
{
    GameObject m_guns;
    GameObject m_runs;
    bool m_isdown;
    UICheckbox m_checked = null;
    public bool m_ischeckbutton = false;
	
	// Use this for initialization
	void Start ()
    {
        m_guns = GameObject.FindWithTag("Player");
        m_runs = GameObject.FindWithTag("GameRuns");

        // Check boxes named butMusic, butSound or butVibrate start from define's saved settings.
        if (m_ischeckbutton == true)
        {
            m_checked = GetComponent<UICheckbox>();
            if (name.CompareTo("butMusic") == 0)
            {
                m_checked.isChecked = define._enablemusic;
            }
            if (name.CompareTo("butSound") == 0)
            {
                m_checked.isChecked = define._enablesound;
            }
            if (name.CompareTo("butVibrate") == 0)
            {
                m_checked.isChecked = define._viarate>0;
            }
        }
	}

	// Update is called once per frame
	void Update()
    {
        if (Input.touchCount == 0)
	    {
		    m_isdown=false;
	    }
    }

    void OnClick()
    {
	    //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;
	    m_isdown=false;
        m_guns.SendMessage("OnClickUpGameRun",name, SendMessageOptions.DontRequireReceiver); 
        m_runs.SendMessage("OnClickUpGameRun",name, SendMessageOptions.DontRequireReceiver); 
    }

    void OnPress()
    {
	    //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;
	    // m_isdown lets through one press per hold. It resets on click, or when no touch is left.
	    if(m_isdown==false)
	    {
            m_isdown = true;
            m_guns.SendMessage("OnClickDownGameRun", name, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnActivate()
    {
	    //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;
        if (m_checked != null)
        {
            m_runs.SendMessage("OnActivate", m_checked, SendMessageOptions.DontRequireReceiver);
        }
    }

    void EndClear(SpriteAnimationEvent evt)
    {
        m_runs.SendMessage("set_clear",SendMessageOptions.DontRequireReceiver);
    }

    void EndGameOver(SpriteAnimationEvent evt)
    {
        m_runs.SendMessage("set_gameover", SendMessageOptions.DontRequireReceiver);
    }
	
    void EndWarning(SpriteAnimationEvent evt)
    {
        m_runs.SendMessage("set_rushtime", SendMessageOptions.DontRequireReceiver);
    }
}
