using UnityEngine;

public class carSkin : MonoBehaviour {

    public int g_n_Type = 0;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    /// <summary>
    /// Texture path is carskin/car_&lt;car&gt;_&lt;g_n_Type&gt;_&lt;color&gt;; an absent resource
    /// yields null and clears the texture.
    /// </summary>
    public void Skin_Change(int _nCarID, int _nColor)
    {
        string stSource;
        stSource = "car_" + _nCarID.ToString() + "_" + g_n_Type.ToString() + "_" + _nColor.ToString();
        GetComponent<Renderer>().material.mainTexture = Resources.Load("carskin/" + stSource) as Texture;

    }


}
