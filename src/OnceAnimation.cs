using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Removes its object after one playthrough, on the frame after the end event.
/// </summary>
public class OnceAnimation : MonoBehaviour
{
    int m_life=1;

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update ()
    {
        if(m_life<0)
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void EndAnimation(SpriteAnimationEvent evt)
    {
            m_life=-1;
    }
}
