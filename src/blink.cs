/*
 * Hides and shows the attached renderer on a frame-counted pattern. The pattern runs for
 * g_nBlinkTime frames after BlinkStart, or indefinitely while g_bAlways is set, and VisAllow sets
 * visibility directly.
 */
using UnityEngine;

public class blink : MonoBehaviour {
    private int g_nRunCount = 0;
    public bool g_bReq = false;
    public int nHideTime = 5;
    public int g_nBlinkTime = 30;
    private bool g_bVisibleAtTheEnd = false;
    public bool g_bAlways = false;
    // Use this for initialization
    void Start () {
	
	}

    public void BlinkStart(int _nblinktime, bool _bVisibleAfter)
    {
        g_nRunCount = 0;
        g_bReq = true;
        g_nBlinkTime = _nblinktime;
        g_bVisibleAtTheEnd = _bVisibleAfter;
    }
    public void VisAllow(bool _bVis)
    {
        if (_bVis)
        {
            GetComponent<Renderer>().enabled = true;
        }
        else
        {
            GetComponent<Renderer>().enabled = false;
        }
    }
    // Update is called once per frame
    void Update ()
    {
        if(g_bReq || g_bAlways)
        {
            // The renderer is hidden on one frame in every nHideTime, for example every fifth
            // frame with 5, so nHideTime must not be zero.
            if(g_nRunCount%nHideTime == 0)
            {
                GetComponent<Renderer>().enabled = false;
            }else
            {
                GetComponent<Renderer>().enabled = true;
            }
            g_nRunCount++;
            // With g_nBlinkTime 30 and nHideTime 5, the last pass has count 30, which is a hidden
            // frame, so the renderer stays hidden unless g_bVisibleAtTheEnd is set.
            if(g_nRunCount > g_nBlinkTime && !g_bAlways)
            {
                g_bReq = false;
                if(g_bVisibleAtTheEnd)
                {
                    GetComponent<Renderer>().enabled = true;
                }
            }
        }
	}
}
