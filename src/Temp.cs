using UnityEngine;

public class Temp : MonoBehaviour {

	// Use this for initialization

	void Start () {
		// Tries every 3 seconds from 3 seconds in; bullets spawn only in GAME state.
		InvokeRepeating("createBullet", 3.0f, 3.0f);
	}
	
	// Update is called once per frame
	void Update () {


	
	}

	public void createBullet()
	{
		if(g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.GetState() == GameState.GAME)
		{
			Instantiate(g_SingletonMonoBehaviour<ReferenceManager>.g_Instance.m_BulletArchetype, transform.position, Quaternion.identity);
		}
	}
}
