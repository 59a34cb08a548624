/*
 * Keeps the EasyMotion2D bitmap-font renderer on the same object and replaces its text whenever
 * setText is sent.
 */
using UnityEngine;
using EasyMotion2D;

public class DebugText : MonoBehaviour
{
    private BitmapFontTextRenderer text;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<BitmapFontTextRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void setText(string msg)
    {
        text.text = msg;
    }
}
