// Stand-in for the touch-joystick asset the scripts use: the host tilts it as a finger would.
using System;
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; private set; }
    public float Vertical { get; private set; }

    /// <summary>Each axis is kept from -1 to 1.</summary>
    public void Tilt(float horizontal, float vertical)
    {
        Horizontal = Math.Clamp(horizontal, -1f, 1f);
        Vertical = Math.Clamp(vertical, -1f, 1f);
    }
}
