// Stands in for the SwiftShadow asset's shadow component: the game only turns it on and off.
using UnityEngine;

public class SwiftShadow : MonoBehaviour
{
}
