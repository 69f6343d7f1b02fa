/*
 * Keeps this object's renderer hidden, switching it off at start and every frame.
 */
using UnityEngine;

public class MissileBlink : MonoBehaviour 
{	
	void Start () 
	{
		renderer.enabled = false;
	}
	
	void Update () 
	{
		renderer.enabled = false;	
	}
}
