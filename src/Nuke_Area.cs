using UnityEngine;

/// <summary>
/// The blast of a zeus missile: grows from nothing to g_fMaxScale in one second, then goes.
/// </summary>
public class Nuke_Area : MonoBehaviour
{
	public float g_fMaxScale;
	private float g_fScale;

	void Start()
	{
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		g_fScale += g_fMaxScale * Time.deltaTime;
		if (g_fScale >= g_fMaxScale)
		{
			Destroy(gameObject);
			return;
		}
		transform.localScale = new Vector3(g_fScale, g_fScale, g_fScale);
	}
}
