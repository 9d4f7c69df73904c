using UnityEngine;

/// <summary>
/// Every manager is reached through g_Instance: the scene's T, or a new one on a GameObject of its
/// own when the scene has none.
/// </summary>
public class g_SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T g_Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
				if (m_Instance == null)
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return m_Instance;
		}
	}
}
