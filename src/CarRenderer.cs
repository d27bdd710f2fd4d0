using UnityEngine;

/// <summary>
/// Draws a car's body; colorTint tints it (the car select screen tints locked cars).
/// </summary>
public class CarRenderer : MonoBehaviour
{
    public Color colorTint = Color.white;
}
