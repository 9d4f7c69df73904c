using System;

/// <summary>
/// The z angle a target turns to, and whether it is still turning there.
/// </summary>
[Serializable]
public class TargetRotation
{
	public bool m_IsRotating;
	public float m_TargetRotation;
}
