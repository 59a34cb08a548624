/*
 * Plays the first clip, sets the fixed full-screen resolution and scales the panel by the define
 * ratios; four seconds later it fades to level 1, firing once because it waits for the timer to
 * cross 4.
 */
using UnityEngine;

public class GameLogo : MonoBehaviour {
	public AudioClip[] m_snd;
	public UIPanel m_panel;
	private float m_timer;
	
	// Use this for initialization
	void Start () {
		
		define.Instance.PlayWave(audio, m_snd[0]);
		Screen.SetResolution(define.screenwidth, define.screenheight, true);
		
		m_panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		float oldtimer = m_timer;
		m_timer += Time.deltaTime;
		if(oldtimer < 4f && m_timer >= 4f)
		{
			AutoFade.LoadLevel(1, 1.5f, 1.5f, Color.black);
		}
	}
}
