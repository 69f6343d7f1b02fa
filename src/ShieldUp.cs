using UnityEngine;

/// <summary>
/// Marks a car's shield mesh; RCar2 shows and hides its renderer.
/// </summary>
public class ShieldUp : MonoBehaviour
{
}
