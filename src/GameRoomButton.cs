using UnityEngine;

public class GameRoomButton : MonoBehaviour
{
    GameObject m_room;

	// Use this for initialization
	void Start ()
    {
        m_room = GameObject.FindWithTag("GameRoom");
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Forwards the button's object name to the room scene object, ignored while a fade runs to
    /// prevent double taps.
    /// </summary>
    void OnClick()
    {
        //패이딩중이면 무시/중복호출제한
        if (AutoFade.Instance.m_Fading == true)
            return;

        m_room.SendMessage("OnClickUpGameRun",name, SendMessageOptions.DontRequireReceiver); 
    }
}
