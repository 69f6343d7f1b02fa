/*
 * Shows or hides a dust sprite on request, and cycles its texture through g_Tex0, g_Tex1 and
 * g_Tex2, one per frame, even while hidden.
 */
using UnityEngine;

public class dust : MonoBehaviour {

    public Texture g_Tex0;
    public Texture g_Tex1;
    public Texture g_Tex2;
    private int g_nRunCount = 0;
    private bool g_bShow = false;
	// Use this for initialization
	void Start () 
    {
        GetComponent<Renderer>().enabled = false;
	}
    public void RunStart(int _Type)
    {
        // g_bShow makes repeated calls with the same type do nothing, and types other than 0 and 1
        // are ignored.
        if(_Type ==1 && !g_bShow)
        {
            GetComponent<Renderer>().enabled = true;
            g_bShow = true;
        }else if(_Type ==0 && g_bShow)
        {
            GetComponent<Renderer>().enabled = false;
            g_bShow = false;
        }
    }
	// Update is called once per frame
	void Update ()
    {
		if(g_nRunCount == 0)
        {
            GetComponent<Renderer>().material.mainTexture = g_Tex0;
        }else if(g_nRunCount == 1)
        {
            GetComponent<Renderer>().material.mainTexture = g_Tex1;
        }
        else if (g_nRunCount == 2)
        {
            GetComponent<Renderer>().material.mainTexture = g_Tex2;
        }
        g_nRunCount++;
        if(g_nRunCount >2)
        {
            g_nRunCount = 0;
        }
	}
}
