/*
 * Sizes the main orthographic camera so a 1536x2048 design fits the screen, then starts the app
 * state machine.
 */
using UnityEngine;

public class CameraSetup : MonoBehaviour {
	
	void Awake () {

		float defaultLevelWidth = 1536.0f;
		float defaultLevelHeight = 2048.0f;
		int ratio = 100;

		float ratioPPU = defaultLevelWidth/defaultLevelHeight;
		float screenRatio = (float)Screen.width / (float)Screen.height;

		if(screenRatio >= ratioPPU)
		{
						Camera.main.orthographicSize = (defaultLevelHeight/2)/ratio;
		} 
		else
		{
				// For 1080x1920, 0.75/0.5625 gives 1.333, so the size becomes 10.24*1.333, about
				// 13.65.
				float ratioDiff = ratioPPU/screenRatio;
				Camera.main.orthographicSize = ((defaultLevelHeight/2)/ratio)*ratioDiff;
		}
		g_SingletonMonoBehaviour<AppStateMachine>.g_Instance.InitStateMachine();
	}
}
