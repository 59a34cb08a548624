using UnityEngine;

public class GameEnding : MonoBehaviour {
	public UIPanel m_panel;
	private float m_timer;
	
	// Use this for initialization
	void Start () {
		
		m_panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
		m_timer += Time.deltaTime;
		if(m_timer > 6f)
		{
			m_timer = 0;
			AutoFade.LoadLevel(1, 2.5f, 2.5f, Color.black);
		}
	}
}
