/*
 * Stores a reset position and an Euler rotation that other code sets, and applies them to the
 * transform on request.
 */
using UnityEngine;
using System.Collections.Generic;



public class Target : MonoBehaviour {

	TargetRotation m_RotationInfo = new TargetRotation();

	Vector2 m_ResetPosition = Vector2.zero;
	Vector3 m_CurrentRotation = Vector3.zero;
	public List<Collider2D> m_ColorCheckers	= new List<Collider2D>();

	public	TargetRotation	GetTargetRotationInfo() { return m_RotationInfo; }

	public void SetResetPosition(Vector2 new_reset_position) 
	{
		// Equal values return early, so the stored value is left as it is.
		if(m_ResetPosition.Equals(new_reset_position))
		{
			return;
		}
		m_ResetPosition = new_reset_position;
	}
	
	public void SetCurrentRotation(Vector3 new_rotation) 
	{
		if(m_CurrentRotation.Equals(new_rotation))
		{
			return;
		}
		m_CurrentRotation = new_rotation;
	}
	
	public Vector3 GetCurrentRotation() 
	{  
		return m_CurrentRotation; 
	}
	
	public	void	ResetTargetPosition() 
	{ 
		// A Vector2 converts to a Vector3 with z set to 0, so this also resets depth.
		transform.position = m_ResetPosition;
	}

	public	void	ResetRotation() 
	{ 
		// The stored angles are in degrees and are applied as an absolute rotation.
		transform.rotation = Quaternion.Euler(m_CurrentRotation);
	}
	
}
