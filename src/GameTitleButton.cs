/*
 * Relays title-screen clicks and check-box toggles, by object name, to the GameTitle object,
 * ignoring them during an AutoFade. Check boxes for music, sound and vibration start from define's
 * saved settings.
 */
using UnityEngine;

public class GameTitleButton : MonoBehaviour
{
    GameObject m_title;
    UICheckbox m_checked = null;
    public bool m_ischeckbutton = false;

    // Use this for initialization
    void Start ()
    {
        m_title = GameObject.FindWithTag("GameTitle");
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
                m_checked.isChecked = define._viarate > 0;
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnActivate()
    {
        //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;
        if (m_checked != null)
        {
            // Sends the check box itself so the receiver can read its state.
            m_title.SendMessage("OnActivate", m_checked, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;
        //option/weapon다른씬으로 연결
        m_title.SendMessage("OnClickUpGameRun",name, SendMessageOptions.DontRequireReceiver);
    }
}
