using UnityEngine;

/// <summary>
/// Orbits the world origin about the vertical axis at 20 degrees per second, frame-rate
/// independent.
/// </summary>
public class cam_world : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        var target = Vector3.zero;
        transform.RotateAround(target, Vector3.up, 20 * Time.deltaTime);
    }
}
