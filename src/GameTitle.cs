/*
 * Runs the title scene as a small state machine. Update waits for a touch or click on the title,
 * then shows the main panel with the start and option buttons. In help mode it returns to the main
 * panel on a later touch. Button and checkbox events arrive by name through OnClickUpGameRun and
 * OnActivate and switch which of the four panels is active. Options are saved as they change, and
 * the reset panel's YES restores default progress and saves it.
 */
using UnityEngine;
using System;

using EasyMotion2D;

/// <summary>
/// The title's states: the press-any-key prompt, the main panel, help, and leaving for the lobby.
/// </summary>
public enum STATE_TITLE
{
	TITLE,
	TITLE_TO_LOBBY,
	HELP,
	TITLE_TO_GAME,
}

public class GameTitle : MonoBehaviour 
{
	public UIImageButton	m_startgame;
	public UIImageButton	m_option;
	public GameObject	m_pressanykey;
	public GameObject	m_subject;
	public AudioClip[] m_snd;
	public AudioSource m_bgm;
	public UIPanel m_panel_main;
	public UIPanel m_panel_option;
	public UIPanel m_panel_reset;
	public UIPanel m_panel_tutorial;

	/// <summary>
	/// Holds a STATE_TITLE value cast to int.
	/// </summary>
	private int m_state;
	private float m_timer;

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
    void Awake()
    {
        // Options are read early so Start can play music according to the saved setting.
        define.Instance.read_option();
    }
	// Use this for initialization
	void Start () 
	{
		// Panels are scaled by define's screen ratios so the layout fits the device.
		m_panel_main.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		m_panel_option.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		m_panel_reset.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		m_panel_tutorial.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);

		// Starts with the press-any-key prompt shown and the start and option buttons hidden until
		// the first touch.
		m_pressanykey.active = true;
		m_subject.active = true;
		m_startgame.gameObject.SetActiveRecursively (false);
		m_option.gameObject.SetActiveRecursively (false);

		define.Instance.PlayBGM (m_bgm);
	}
	void Update () 
	{
		if(m_state == (int)STATE_TITLE.TITLE)
		{
			// Any touch, or a mouse button release, leaves the title prompt and shows the main
			// panel.
			if (Input.touchCount > 0 || Input.GetMouseButtonUp(0))
			{
				m_state = (int)STATE_TITLE.TITLE_TO_LOBBY;
				m_pressanykey.active = false;
				m_panel_main.gameObject.SetActiveRecursively(true);
				m_startgame.gameObject.SetActiveRecursively (true);
				m_option.gameObject.SetActiveRecursively (true);
				define.Instance.PlayWave(this.audio,this.m_snd[0]);
			}
		}
		else if(m_state == (int)STATE_TITLE.HELP)
		{
			// Touches in the first half second after help opens are ignored, so a finger still
			// down from the help tap does not close it at once.
			m_timer += Time.deltaTime;
			if(m_timer > 0.5f)
			{
				if (Input.touchCount > 0 || Input.GetMouseButtonUp(0))
				{
					m_state = (int)STATE_TITLE.TITLE_TO_LOBBY;
					m_timer = 0.0f;
					m_panel_option.gameObject.SetActiveRecursively(false);
					m_panel_reset.gameObject.SetActiveRecursively(false);
					m_panel_tutorial.gameObject.SetActiveRecursively(false);
					m_panel_main.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}
	void onClickGameStart()
	{
		// Loads level 2, the play scene, after a fade.
		define.Instance.PlayWave(this.audio,this.m_snd[1]);
		m_state = (int)STATE_TITLE.TITLE_TO_GAME;
		AutoFade.LoadLevel (2, 1.5f, 1.5f, Color.black);
	}
	void onClickOption()
	{
		m_panel_main.gameObject.SetActiveRecursively(false);
		m_panel_reset.gameObject.SetActiveRecursively(false);
		m_panel_tutorial.gameObject.SetActiveRecursively(false);
		m_panel_option.gameObject.SetActiveRecursively(true);
	}
	void onClickMusic(bool check)
	{
		define._enablemusic = check;
		define.Instance.PlayBGM (m_bgm);
		define.Instance.save_option ();
	}
	void onClickSound(bool check)
	{
		define.Instance.PlayWave(this.audio,this.m_snd[0]);
		define._enablesound = check;
		define.Instance.save_option ();
	}
	void onClickVibrate(bool check)
	{
		define.Instance.PlayWave(this.audio,this.m_snd[0]);
		define._viarate = check? 1:0;
		define.Instance.save_option ();
	}
	void onClickReset()
	{
		m_panel_option.gameObject.SetActiveRecursively(false);
		m_panel_reset.gameObject.SetActiveRecursively(true);
	}
	void onClickHelp()
	{
		m_panel_main.gameObject.SetActiveRecursively(false);
		m_panel_option.gameObject.SetActiveRecursively(false);
		m_panel_reset.gameObject.SetActiveRecursively(false);
		m_panel_tutorial.gameObject.SetActiveRecursively(true);
		m_timer = 0.0f;
		m_state = (int)STATE_TITLE.HELP;
	}
	/// <summary>
	/// Both answers return to the main panel. Only YES (index 0) resets tutorials, coins, stages,
	/// bombs, purchase flags, upgrades and max hp to starting values and saves them.
	/// </summary>
	void onClickResetYES_NO(int index)
	{
		m_panel_main.gameObject.SetActiveRecursively(true);
		m_panel_option.gameObject.SetActiveRecursively(false);
		m_panel_reset.gameObject.SetActiveRecursively(false);
		if(index == 0)
		{
			define._tutorial0 = 0;
			define._tutorial1 = 0;
			define._tutorial2 = 0;
			define._mhp = 200;
			define._coin = 0;
			define._stageno = 0;
			define._bombcount = 2;
			define._autoreload = 0;
			define._ispurchase = 0;
			define._upgradGunLv[0] = 1;
			define._upgradGunLv[1] = 0;
			define._upgradGunLv[2] = 0;
			define._upgradGunLv[3] = 0;
			define._upgradGunLv[4] = 0;
			define._upgradStateLv[0] = 1;
			define._upgradStateLv[1] = 1;
			define._upgradStateLv[2] = 1;
			define._upgradStateLv[3] = 1;
			define.Instance.save_information();
			define.Instance.PlayWave(this.audio,this.m_snd[1]);
		}
	}
	void onClickBackOption()
	{
		m_panel_main.gameObject.SetActiveRecursively(true);
		m_panel_option.gameObject.SetActiveRecursively(false);
		m_panel_reset.gameObject.SetActiveRecursively(false);
	}
	/// <summary>
	/// Routes button names to handlers; unknown names are ignored.
	/// </summary>
	void OnClickUpGameRun(string type)
	{
		if(type.CompareTo("butStartGame") == 0)
		{
			onClickGameStart();
		}
		else if(type.CompareTo("butHelp") == 0)
		{
			onClickHelp ();
		}
		else if(type.CompareTo("butOption") == 0)
		{
			onClickOption ();
		}
		else if(type.CompareTo("butReset") == 0)
		{
			onClickReset ();
		}
		else if(type.CompareTo("butResetYES") == 0)
		{
			onClickResetYES_NO (0);
		}
		else if(type.CompareTo("butResetNO") == 0)
		{
			onClickResetYES_NO (1);
		}
		else if(type.CompareTo("butBackOption") == 0)
		{
			onClickBackOption ();
		}
	}
	void OnActivate(UICheckbox check)
	{
		// The checkbox name picks the option, and its handler saves the new checked state.
		if (check.name.CompareTo("butMusic")==0)
			onClickMusic(check.isChecked);
		else if (check.name.CompareTo("butSound")==0)
			onClickSound(check.isChecked);
		else if (check.name.CompareTo("butVibrate")==0)
			onClickVibrate(check.isChecked);
	}
}
