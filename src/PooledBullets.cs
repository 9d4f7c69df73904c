using System;
using UnityEngine;

/// <summary>
/// One bullet of ObjectPool, free while it is in the pool's list.
/// </summary>
[Serializable]
public class PooledBullets
{
	public GameObject m_Bullet;
	public bool m_InUse;
}
