/*
 * Fades the screen out to a colour, loads a level behind the cover and fades back in. One instance
 * is made on first use of Instance and kept across levels. LoadLevel is ignored while a fade runs,
 * and the scene buttons check m_Fading to ignore taps until it ends.
 */
using UnityEngine;

public class AutoFade : MonoBehaviour
{
	private static AutoFade m_Instance = null;

	public bool m_Fading = false;

	private int m_level;
	private float m_fadeout;
	private float m_fadein;
	private float m_timer;
	private bool m_loaded;
	private Color m_color;

	public static AutoFade Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject obj = new GameObject("AutoFade");
				DontDestroyOnLoad(obj);
				m_Instance = obj.AddComponent<AutoFade>();
			}
			return m_Instance;
		}
	}

	public static void LoadLevel(int level, float fadeOut, float fadeIn, Color color)
	{
		if (Instance.m_Fading)
			return;
		Instance.StartFade(level, fadeOut, fadeIn, color);
	}

	void StartFade(int level, float fadeOut, float fadeIn, Color color)
	{
		m_Fading = true;
		m_level = level;
		m_fadeout = fadeOut;
		m_fadein = fadeIn;
		m_color = color;
		m_timer = 0.0f;
		m_loaded = false;
	}

	void Update()
	{
		if (!m_Fading)
			return;
		m_timer += Time.deltaTime;
		if (!m_loaded && m_timer >= m_fadeout)
		{
			// Fully covered: the level changes at the end of this frame, then the cover lifts.
			m_loaded = true;
			m_timer = 0.0f;
			Application.LoadLevel(m_level);
		}
		else if (m_loaded && m_timer >= m_fadein)
		{
			m_Fading = false;
		}
	}

	void OnGUI()
	{
		if (!m_Fading)
			return;
		float alpha = m_loaded ? 1.0f - m_timer / m_fadein : m_timer / m_fadeout;
		GUI.color = new Color(m_color.r, m_color.g, m_color.b, Mathf.Lerp(0.0f, 1.0f, alpha));
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
